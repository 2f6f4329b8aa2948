/// <summary>
/// Four boss shield states covering off, fading on, on and fading off.
/// </summary>
public enum BossShieldStates : int {
    BSS_Off = 0,
    BSS_FadingOn = 1,
    BSS_On = 2,
    BSS_FadingOff = 3
}
