/*
 * Serialisable pairing of a zone definition with its current magnitude, which starts at 0 with no
 * maximum.
 */
using System;
using BeastBreaker.UI;
using Vo;

namespace BeastBreaker.DamageZones
{
    [Serializable]
    public class DamageZoneValue
    {
        public DamageZoneDefinition def;
        public Resources.Resource magnitude = new Resources.Resource(0, Resources.Resource.NoMax);
        public int startingMagnitude;
        
        public string GetDescriptionString()
        {
            var colorHex = VoHelp.ColorToHex(VisualSettings.I.varNegativeColor);
            // Example: the description "Deals [magnitude] damage" with amount 3 becomes "Deals
            // <color=#hex>3</color> damage", tinted with the negative colour.
            return def.description.Replace("[magnitude]", $"<color=#{colorHex}>{magnitude.amount}</color>");
        }
    }
}
