/*
 * Makes one button per choice from the prefab under the container, labels it, and waits
 * asynchronously until one is clicked. The clicked choice's action then runs, and the buttons and
 * the title are removed. The button list is shared by ResolveChoices and ClearButtons, so each
 * call first removes any buttons left from an earlier one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BeastBreaker.Shared
{
    /// <summary>
    /// Shows a title and one button per choice, waits for a button to be clicked and runs that choice.
    /// </summary>
    public class ChoiceViewController : MonoBehaviour
    {
        [Header("Pointers")]
        public TMP_Text titleText;
        public Transform buttonContainer;
        public Button buttonPrefab;

        private readonly List<Button> buttons = new List<Button>();

        public async Task ResolveChoices(string title, List<Choice> choices)
        {
            ClearButtons();
            titleText.text = title;

            var chosen = new TaskCompletionSource<Choice>();
            Button defaultButton = null;

            foreach (var choice in choices)
            {
                var button = Instantiate(buttonPrefab, buttonContainer, false);
                button.gameObject.SetActive(true);
                button.GetComponentInChildren<TMP_Text>().text = choice.label;
                // TrySetResult keeps only the first click, so later clicks before cleanup are
                // ignored instead of throwing.
                button.onClick.AddListener(() => chosen.TrySetResult(choice));
                buttons.Add(button);

                if (choice.isDefault)
                {
                    // If several choices are marked default, the last one is the one selected.
                    defaultButton = button;
                }
            }

            if (defaultButton != null)
            {
                defaultButton.Select();
            }

            // The method resumes only after a button click completes this task.
            var result = await chosen.Task;

            GameManager.Log($"ChoiceViewController: chose '{result.label}' for '{title}'", LogFilter.UI, this);
            // The choice's action runs while the buttons still exist; they are destroyed after it
            // returns.
            result.onChosen?.Invoke();

            ClearButtons();
            titleText.text = "";
        }

        private void ClearButtons()
        {
            foreach (var button in buttons)
            {
                // Unity's == treats destroyed objects as null, so buttons already destroyed
                // elsewhere are skipped.
                if (button != null)
                {
                    button.onClick.RemoveAllListeners();
                    Destroy(button.gameObject);
                }
            }

            buttons.Clear();
        }
    }
}
