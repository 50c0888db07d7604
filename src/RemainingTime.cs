/// <summary>
/// The level clock: GameLogic sets it at the start and counts it down once a second.
/// </summary>
public class RemainingTime
{
    public static int TimeInSeconds;
    public static bool IsPaused;
}
