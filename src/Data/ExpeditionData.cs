using System;

namespace BeastBreaker.Data
{
    /// <summary>
    /// The expedition a fight belongs to: the renown it rewards.
    /// </summary>
    [Serializable]
    public class ExpeditionData
    {
        public int renownReward;
    }
}
