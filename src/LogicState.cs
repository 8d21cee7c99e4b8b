/// <summary>
/// The level's state: Game while playing, then Win or Lose.
/// </summary>
public enum LogicState
{
    Game,
    Win,
    Lose
}
