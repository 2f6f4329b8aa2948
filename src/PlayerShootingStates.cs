/// <summary>
/// Player shot charge states, from none through loading and charging to the graded release results.
/// </summary>
public enum PlayerShootingStates : int {
    PSS_None = 0,
    PSS_Loading = 1,
    PSS_Charging = 2,
    PSS_Perfect = 3,
    PSS_Good = 4,
    PSS_Overcharge = 5
}
