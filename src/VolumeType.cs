/// <summary>
/// Volume channels: BGM, BGS and SFX.
/// </summary>
public enum VolumeType : int {
    BGM = 0,
    BGS = 1,
    SFX = 2
}
