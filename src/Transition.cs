/// <summary>
/// Background music transition commands: fade in, fade out, pause, unpause, and volume adjustment.
/// </summary>
public enum Transition : int {
    FadeInBGM = 0,
    FadeOutBGM = 1,
    PauseBGM = 2,
    UnpauseBGM = 3,
    AdujstVolume = 4
}
