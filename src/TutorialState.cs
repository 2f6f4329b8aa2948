/// <summary>
/// Tutorial progression steps, in order, from none through shoot, dodge and interact to ended.
/// </summary>
public enum TutorialState : int {
    TTS_None = 0,
    TTS_Shoot = 1,
    TTS_ShootComplete = 2,
    TTS_DodgeDelay = 3,
    TTS_Dodge = 4,
    TTS_DodgeComplete = 5,
    TTS_Interact = 6,
    TTS_InteractComplete = 7,
    TTS_TutorialEnded = 8
}
