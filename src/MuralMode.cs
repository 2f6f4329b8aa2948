/// <summary>
/// Mural display mode: a still image or a video.
/// </summary>
public enum MuralMode : int {
    still = 0,
    video = 1
}
