/// <summary>
/// Play modes; Multi1 is 3 and the values after it count up, so Multi5 is 7.
/// </summary>
public enum GamePlayMode
{
    None,
    Multi1 = 3,
    Multi2,
    Multi3,
    Multi4,
    Multi5,
}
