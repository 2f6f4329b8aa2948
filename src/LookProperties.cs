using System;

[Serializable]
public class LookSensitivity {
	public float x = 7.0f;
	public float y = 7.0f;
	public float wheel = 5.0f;
	// keep a smaller ease for consistent camera tracking, designate a larger temp ease for point interpolation
	public float ease = 0.1f;
	[NonSerialized]	public float maxEase;
}


[Serializable]
public class LookLimits {
	/// <summary>
	/// Degrees of pitch used by the aim camera's clamp.
	/// </summary>
	public int yMin = -15;
	public int yMax = 50;
	public int xMin = -360;
	public int xMax = 360;
	public int distMin = 2;
	public int distMax = 7;
}
