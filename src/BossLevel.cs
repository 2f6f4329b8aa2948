/// <summary>
/// Two boss level identifiers, numbered 0 and 1.
/// </summary>
public enum BossLevel : int {
    BL_Level_1 = 0,
    BL_Level_2 = 1
}
