/// <summary>
/// Enemy1 behaviour states from patrol through attack, dodge and flinch to death.
/// </summary>
public enum Enemy1States : int {
    ES_Patrol = 0,
    ES_Engage = 1,
    ES_AttackCharge = 2,
    ES_AttackReturn = 3,
    ES_Disengage = 4,
    ES_Dodge = 5,
    ES_DodgeRecover = 6,
    ES_DodgeReturn = 7,
    ES_Flinch = 8,
    ES_FlinchReturn = 9,
    ES_Die = 10
}
