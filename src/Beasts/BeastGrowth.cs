/*
 * Before the beast regrows its parts, regenerates one randomly chosen destroyed core and does
 * nothing when no core is destroyed. The handler is attached only while the component is enabled.
 */
using System.Threading.Tasks;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Beasts.Parts;
using UnityAsync;
using UnityEngine;
using Vo;

namespace BeastBreaker.Beasts
{
    public class BeastGrowth : MonoBehaviour
    {
        Beast beast;
        
        void Awake()
        {
            beast = GetComponent<Beast>();
        }

        void OnEnable()
        {
            beast.onPreRegrowParts += OnRegrowParts;
        }
    
        void OnDisable()
        {
            beast.onPreRegrowParts -= OnRegrowParts;
        }

        async Task OnRegrowParts()
        {
            if (beast.destroyedCores.Count == 0)
            {
                return;    
            }
        
            var core = beast.destroyedCores.PickRandom();

            await beast.OnCoreRegenerate(core);
        }
    }
}
