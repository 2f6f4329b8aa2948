/// <summary>
/// Four IKA states: default, attracted, and the two transitions between them.
/// </summary>
public enum IKAStates : int {
    IKA_Default = 0,
    IKA_DtoA = 1,
    IKA_Attracted = 2,
    IKA_AtoD = 3
}
