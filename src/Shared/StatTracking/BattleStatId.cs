namespace BeastBreaker.Shared.StatTracking
{
    /// <summary>
    /// The stats a battle counts (BattleStatTracker).
    /// </summary>
    public enum BattleStatId
    {
        TurnsPlayed,
        CoresDestroyed,
        ConditionsTriggered,
        PickupsCollected
    }
}
