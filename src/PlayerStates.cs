/// <summary>
/// Top-level player states, numbered 0 to 6, from idle to flinch.
/// </summary>
public enum PlayerStates : int {
    PS_Idle = 0,
    PS_Movement = 1,
    PS_Jumping = 2,
    PS_Shooting = 3,
    PS_ShootRelease = 4,
    PS_Dodge = 5,
    PS_Flinch = 6
}
