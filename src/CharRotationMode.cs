/// <summary>
/// Character facing modes: move direction, camera direction, or other.
/// </summary>
public enum CharRotationMode : int {
    moveDirection = 0,
    cameraDirection = 1,
    other = 2
}
