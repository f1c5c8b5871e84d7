using TMPro;
using UnityEngine;

namespace BeastBreaker.Resources
{
    /// <summary>
    /// Shows a Resource in a text: its amount, and "amount/max" when it has a max and showMax is on.
    /// Follows the resource's changes until it is cleared or another resource is set.
    /// </summary>
    public class ResourceView : MonoBehaviour
    {
        public TMP_Text text;
        public bool showMax = true;

        public Resource resource { get; private set; }

        private void OnDestroy()
        {
            ClearResource();
        }

        public void SetResource(Resource resource)
        {
            ClearResource();

            if (resource == null)
            {
                return;
            }

            this.resource = resource;
            resource.onChangeAmount += OnChangeAmount;
            UpdateText();
        }

        public void ClearResource()
        {
            if (resource != null)
            {
                resource.onChangeAmount -= OnChangeAmount;
                resource = null;
            }

            if (text != null)
            {
                text.text = "";
            }
        }

        private void OnChangeAmount(ResourceChangeRecord record)
        {
            UpdateText();
        }

        private void UpdateText()
        {
            if (text == null || resource == null)
            {
                return;
            }

            text.text = showMax && resource.hasMax
                ? $"{resource.amount}/{resource.max}"
                : resource.amount.ToString();
        }
    }
}
