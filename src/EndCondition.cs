namespace BeastBreaker
{
    /// <summary>
    /// How a fight ended; NONE while it goes on.
    /// </summary>
    public enum EndCondition
    {
        /// <summary>
        /// The only value that leaves FightManager.isFightOver false.
        /// </summary>
        NONE,
        PLAYER_WIN,
        BEAST_FLED,
        PLAYER_DIED,
        Promotion
    }
}
