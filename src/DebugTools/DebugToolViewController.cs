/*
 * Runs the debug tools' panel. Initialize makes one button per tool, and clicking a button either
 * runs the tool once or moves it in or out of a list of active toggles whose Update runs every
 * frame. The two popups answer the tools through promises: the choice popup with the index of the
 * clicked button, the value popup with a parsed whole number. Only the latest promise of each
 * popup is kept, so opening a popup again leaves the earlier promise unresolved.
 */
using System.Collections.Generic;
using RSG;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BeastBreaker.DebugTools
{
    /// <summary>
    /// The debug tools' panel: a button per tool, a popup of choice buttons and a popup asking for a number.
    /// </summary>
    public class DebugToolViewController : MonoBehaviour
    {
        [Header("Tools")]
        public Button buttonPrefab;
        public Transform toolButtonContainer;

        [Header("Choice Popup")]
        public GameObject choicePopup;
        public Transform choiceButtonContainer;

        [Header("Value Popup")]
        public GameObject valuePopup;
        public TMP_InputField valueField;
        public Button valueConfirmButton;

        /// <summary>
        /// Toggles switched on and not yet off; Update calls each of them every frame.
        /// </summary>
        private readonly List<DebugTool> activeToggles = new List<DebugTool>();
        private readonly List<Button> choiceButtons = new List<Button>();
        /// <summary>
        /// The choice popup's waiting promise, or null when none is waiting.
        /// </summary>
        private Promise<int> pendingChoice;
        private Promise<int> pendingValue;

        void Awake()
        {
            choicePopup.SetActive(false);
            valuePopup.SetActive(false);
            valueConfirmButton.onClick.AddListener(OnConfirmValue);
        }

        void Update()
        {
            // Loops over a copy, so the list can change while the toggles update without breaking
            // the enumeration.
            foreach (var tool in activeToggles.ToArray())
            {
                tool.Update();
            }
        }

        public void Initialize(DebugTool[] tools)
        {
            foreach (var tool in tools)
            {
                var button = CreateButton(toolButtonContainer, tool.name);
                button.onClick.AddListener(() => OnClickTool(tool));
            }
        }

        /// <summary>
        /// Shows a button per option; resolves with the index of the one clicked.
        /// </summary>
        public IPromise<int> ShowChoicePopup(string[] options)
        {
            // Removes the buttons of an earlier choice popup that was never answered.
            ClearChoiceButtons();

            var promise = new Promise<int>();
            pendingChoice = promise;
            choicePopup.SetActive(true);

            for (int i = 0; i < options.Length; i++)
            {
                // Copies i so each listener keeps its own index; capturing i itself would give
                // every button options.Length.
                int index = i;
                var button = CreateButton(choiceButtonContainer, options[i]);
                button.onClick.AddListener(() => OnClickChoice(promise, index));
                choiceButtons.Add(button);
            }

            return promise;
        }

        /// <summary>
        /// Shows the number field and its confirm button; resolves with the whole number typed.
        /// </summary>
        public IPromise<int> ShowValuePopup()
        {
            var promise = new Promise<int>();
            pendingValue = promise;
            valueField.text = "";
            valuePopup.SetActive(true);
            return promise;
        }

        private void OnClickTool(DebugTool tool)
        {
            if (!tool.isToggle)
            {
                GameManager.Log($"Debug Tool: {tool.name}", LogFilter.UI, this);
                tool.Execute();
                return;
            }

            // A second click on a toggle only turns it off; Execute runs only when it is turned
            // on.
            if (activeToggles.Contains(tool))
            {
                GameManager.Log($"Debug Tool: {tool.name} off", LogFilter.UI, this);
                activeToggles.Remove(tool);
            }
            else
            {
                GameManager.Log($"Debug Tool: {tool.name} on", LogFilter.UI, this);
                activeToggles.Add(tool);
                tool.Execute();
            }
        }

        private void OnClickChoice(Promise<int> promise, int index)
        {
            // A click bound to a promise that is no longer pending is ignored.
            if (pendingChoice != promise)
            {
                return;
            }

            // Everything is reset before Resolve, so a handler that opens a new popup keeps that
            // popup.
            pendingChoice = null;
            ClearChoiceButtons();
            choicePopup.SetActive(false);
            promise.Resolve(index);
        }

        private void OnConfirmValue()
        {
            if (pendingValue == null)
            {
                return;
            }

            // Text such as "3.5" or an empty field fails the parse; the popup stays open and the
            // promise stays pending.
            if (!int.TryParse(valueField.text, out int value))
            {
                Debug.LogWarning($"Debug Tool: '{valueField.text}' is not a whole number");
                return;
            }

            var promise = pendingValue;
            pendingValue = null;
            valuePopup.SetActive(false);
            promise.Resolve(value);
        }

        private Button CreateButton(Transform container, string label)
        {
            // Passing false keeps the prefab's local layout under the container instead of its
            // world position.
            var button = Instantiate(buttonPrefab, container, false);
            // Activates the copy, so a prefab kept inactive as a template still gives visible
            // buttons.
            button.gameObject.SetActive(true);
            button.GetComponentInChildren<TMP_Text>().text = label;
            return button;
        }

        private void ClearChoiceButtons()
        {
            foreach (var button in choiceButtons)
            {
                // A button already destroyed elsewhere compares equal to null in Unity and is
                // skipped.
                if (button != null)
                {
                    Destroy(button.gameObject);
                }
            }

            choiceButtons.Clear();
        }
    }
}
