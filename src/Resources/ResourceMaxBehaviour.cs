namespace BeastBreaker.Resources
{
    /// <summary>
    /// What Resource.SetMax does to the amount: SET_AMOUNT sets it to the new max;
    /// GainCurrent raises (or lowers) it by the change of the max (a resource without a max counts as max 0).
    /// </summary>
    public enum ResourceMaxBehaviour
    {
        SET_AMOUNT,
        GainCurrent
    }
}
