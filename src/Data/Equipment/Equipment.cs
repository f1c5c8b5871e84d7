using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BeastBreaker.Data.Equipment
{
    /// <summary>
    /// A piece of equipment for a weapon: the abilities it gives.
    /// </summary>
    public class Equipment : ScriptableObject
    {
        public List<AbilityData> abilities = new List<AbilityData>();

        public IEnumerable<AbilityData> GetAllAbilities()
        {
            return abilities.Where(x => x != null);
        }
    }
}
