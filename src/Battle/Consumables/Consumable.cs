/*
 * Pairs a ConsumableData with a PlayerAbility and, on Awake, builds the uses Resource from
 * data.uses passed as both of its arguments.
 */
using UnityEngine;
using BeastBreaker.Data;
using BeastBreaker.Player.Ability;
using BeastBreaker.Resources;

namespace BeastBreaker.Battle.Consumables
{    
    public class Consumable : MonoBehaviour
    {
        public ConsumableData data;
        public PlayerAbility ability;

        public Resource uses { get; private set; }

        private async void Awake()
        {
            uses = new Resource(data.uses, data.uses);
        }
    }
}
