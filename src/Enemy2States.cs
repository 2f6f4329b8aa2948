/// <summary>
/// Enemy2 behaviour states; like Enemy1's, but the fireball shot states shift every later value by
/// two.
/// </summary>
public enum Enemy2States : int {
    ES_Patrol = 0,
    ES_Engage = 1,
    ES_AttackCharge = 2,
    ES_AttackReturn = 3,
    ES_ShootFireball = 4,
    ES_ShootFireballReturn = 5,
    ES_Disengage = 6,
    ES_Dodge = 7,
    ES_DodgeRecover = 8,
    ES_DodgeReturn = 9,
    ES_Flinch = 10,
    ES_FlinchReturn = 11,
    ES_Die = 12
}
