/*
 * Shows an upright damage number. Positive amounts appear as a loss (5 becomes "-5"), while zero
 * or negative amounts appear as a gain (-3 becomes "+3").
 */
using BeastBreaker.Player;
using Rewired;
using UnityEngine;
using Time = UnityEngine.Time;

namespace BeastBreaker.Beasts
{
    [SelectionBase]
    public class BeastDamageDisplay : MonoBehaviour
    {
        public TMPro.TMP_Text text;

        void Update()
        {
            transform.up = Vector3.up;
        }

        public void UpdateDisplay(int damageAmnt)
        {
            text.text = damageAmnt > 0 ? $"-{damageAmnt}" : $"+{Mathf.Abs(damageAmnt)}";
        }
    }
}
