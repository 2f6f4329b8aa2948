/// <summary>
/// Camera behaviour modes, numbered 0 to 4, with other as the catch-all.
/// </summary>
public enum CamBehaviours : int {
    main = 0,
    area = 1,
    cinematic = 2,
    aim = 3,
    other = 4
}
