/// <summary>
/// Named float constants used by Arrow.
/// </summary>
public static class NumConst
{
	public const float ONE = 1.0f;
	public const float TWOTENTH = 0.2f;
	public const float ZEROPOINTONE = 0.1f;
	public const float ONEANDAHALF = 1.5f;
}
