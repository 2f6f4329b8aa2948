/// <summary>
/// Trigger sources: area, level start, variable, or other.
/// </summary>
public enum TriggerType : int {
    area = 0,
    startOfLevel = 1,
    variable = 2,
    other = 3
}
