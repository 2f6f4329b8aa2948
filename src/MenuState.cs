/// <summary>
/// Menu and game flow states, numbered 0 to 10, with fading, pause and quit steps.
/// </summary>
public enum MenuState : int {
    MS_MainMenu = 0,
    MS_Fading = 1,
    MS_Gallery = 2,
    MS_Options = 3,
    MS_HowToPlay = 4,
    MS_Credits = 5,
    MS_Quit = 6,
    MS_Game = 7,
    MS_FadingToPaused = 8,
    MS_Paused = 9,
    MS_PausedQuit = 10
}
