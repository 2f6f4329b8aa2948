/// <summary>
/// Tutorial kinds, numbered 0 to 6, with NoTutorial as 0.
/// </summary>
public enum TutorialType : int {
    NoTutorial = 0,
    CameraTutorial = 1,
    MovementTutorial = 2,
    DodgeTutorial = 3,
    ShootTutorial = 4,
    InteractTutorial = 5,
    JumpTutorial = 6
}
