/// <summary>
/// Named integer indices for background music clips, numbered 0 through 14.
/// </summary>
public enum BGMClips : int {
    BGM1 = 0,
    BGM2 = 1,
    VukBGM = 2,
    TempleBGM = 3,
    SadBGM = 4,
    VukBGMShort = 5,
    WellBGM = 6,
    CombatMusic = 7,
    L1_MiniCinematics = 8,
    Gong_Swell = 9,
    Linear_Master = 10,
    Boss_Start = 11,
    Boss_Loop = 12,
    Boss_End = 13,
    StatueMusic = 14
}
