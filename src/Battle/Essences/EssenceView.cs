/*
 * Shows the avatar's current essence name in a label, or None when it has none, refreshed on each
 * essence change.
 */
using TMPro;
using UnityEngine;

namespace BeastBreaker.Battle.Essences
{
    public class EssenceView : MonoBehaviour
    {
        [SerializeField] private TMP_Text label;

        private Player.Avatar targetAvatar;


        public void SetAvatar(Player.Avatar avatar)
        {
            // The previous avatar is unhooked first, so switching avatars or passing null leaves
            // no handler on the old one.
            if (targetAvatar != null)
            {
                targetAvatar.onEssenceChanged -= OnEssenceChanged;
            }

            targetAvatar = avatar;

            if (targetAvatar != null)
            {
                targetAvatar.onEssenceChanged += OnEssenceChanged;
            }
        }


        private void OnEssenceChanged(Essence essence)
        {
            string name = essence == null ? "None" : essence.displayName;
            label.text = $"Essence: {name}";
        }
    }
}
