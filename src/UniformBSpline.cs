using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A uniform cubic spline through the positions of this object's children, in child order
/// (Catmull-Rom, end points repeated). Evaluate(t) over 0..1 gives each segment an equal share, so
/// control point i lies at t = i/(n-1): t = 0 is the first point and t = 1 the last.
/// </summary>
public class UniformBSpline : MonoBehaviour
{
	public List<Transform> m_controlPoints = new List<Transform>();

	void Start()
	{
		Initialize();
	}

	// Re-reads the control points from the children.
	public void Initialize()
	{
		m_controlPoints.Clear();
		foreach (Transform child in transform)
			m_controlPoints.Add(child);
	}

	public Vector3 Evaluate(float t)
	{
		if (m_controlPoints.Count == 0)
			Initialize();
		int n = m_controlPoints.Count;
		if (n == 0)
			return transform.position;
		if (n == 1)
			return m_controlPoints[0].position;
		float s = Mathf.Clamp01(t) * (n - 1);
		int i = (int)s;
		if (i > n - 2)
			i = n - 2;
		float u = s - i;
		Vector3 p0 = Point(i - 1), p1 = Point(i), p2 = Point(i + 1), p3 = Point(i + 2);
		// Passes through p1 at u = 0 and p2 at u = 1.
		return 0.5f * (2.0f * p1 + (p2 - p0) * u + (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * (u * u)
			+ (3.0f * p1 - p0 - 3.0f * p2 + p3) * (u * u * u));
	}

	Vector3 Point(int i)
	{
		if (i < 0)
			i = 0;
		if (i >= m_controlPoints.Count)
			i = m_controlPoints.Count - 1;
		return m_controlPoints[i].position;
	}
}
