/// <summary>
/// Ordered phases of a flame wave attack, from none to end.
/// </summary>
public enum FlameWaveStates : int {
    FW_None = 0,
    FW_ShootFire = 1,
    FW_CreateFlameWall = 2,
    FW_FadeFlameWall = 3,
    FW_End = 4
}
