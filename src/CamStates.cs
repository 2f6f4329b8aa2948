/// <summary>
/// Camera distance states: near, far, or moving between them.
/// </summary>
public enum CamStates : int {
    near = 0,
    far = 1,
    moving = 2
}
