/// <summary>
/// Easing choices for interpolation: none, in, out, or both ends.
/// </summary>
public enum EaseType : int {
    None = 0,
    In = 1,
    Out = 2,
    InOut = 3
}
