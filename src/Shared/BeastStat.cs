namespace BeastBreaker.Shared
{
    /// <summary>
    /// One of a beast's stats (see BeastStats).
    /// </summary>
    public enum BeastStat
    {
        Strength,
        Defense,
        Aggro
    }
}
