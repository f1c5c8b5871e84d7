// The example host (it plays a menu screen's part for ButtonList and SelectionGroup): --menu builds a canvas with a
// vertical ButtonList (one button disabled) and a SelectionGroup grid, and focuses the list. The list's
// "Equipment" button focuses the grid, and the grid hands the focus back to the list when it loses it. Typed
// `press` commands reach both through their own Update; after each, the host prints what is selected and clicked.
using System.IO;
using BeastBreaker.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BeastBreaker.Example.Host
{
    public class MenuStart
    {
        private ButtonList list;
        private SelectionGroup grid;
        private string clicked;

        public static CommandInterpreter Open(TextWriter output)
        {
            var menu = new MenuStart();
            Ui ui = Ui.Scene;
            GameObject eventSystem = ui.Root("EventSystem", false);
            eventSystem.AddComponent<EventSystem>();
            GameObject canvas = ui.Root("Canvas", true);
            canvas.AddComponent<Canvas>();

            menu.list = ui.Rect("Main Menu", canvas.transform, -400f, 0f, 300f, 400f).gameObject.AddComponent<ButtonList>();
            menu.list.axis = ButtonList.Axis.Vertical;
            string[] entries = { "Fight", "Shop", "Equipment", "Settings" };
            for (int i = 0; i < entries.Length; i++)
            {
                menu.list.buttons.Add(menu.Button(ui, menu.list.transform, 0f, 150f - 100f * i, entries[i]));
            }

            menu.list.buttons[1].interactable = false;
            ((Button)menu.list.buttons[2]).onClick.AddListener(() =>
            {
                ButtonList.pendingFocusList = null;
                menu.grid.Focus();
            });

            menu.grid = ui.Rect("Equipment", canvas.transform, 200f, 0f, 600f, 400f).gameObject.AddComponent<SelectionGroup>();
            menu.grid.axis = SelectionGroup.Axis.Grid;
            string[] items = { "Sword", "Bow", "Dagger", "Hammer", "Spellbook" };
            for (int i = 0; i < items.Length; i++)
            {
                menu.grid.buttons.Add(menu.Button(ui, menu.grid.transform, -200f + 200f * (i % 3), 100f - 200f * (i / 3), items[i]));
            }

            menu.grid.onLoseFocus = () =>
            {
                ButtonList.pendingFocusList = menu.list;
                menu.list.Focus();
            };

            eventSystem.SetActive(true);
            canvas.SetActive(true);
            menu.grid.BuildGridMap();
            menu.list.Focus();
            // While the grid is not focused, a press of select or a direction focuses the list if it lost the focus.
            ButtonList.pendingFocusList = menu.list;
            return new CommandInterpreter(output, menu.Status);
        }

        private Button Button(Ui ui, Transform parent, float x, float y, string label)
        {
            Button button = ui.Button(label, parent, x, y, 180f, 60f, label);
            button.onClick.AddListener(() => clicked = label);
            return button;
        }

        // What the host prints after a command: the selected button of each, and the button clicked since.
        private string Status()
        {
            string status = $"list: {Label(list.selectedButton)}; grid: {Label(grid.selectedButton)}; clicked: {clicked ?? "-"}";
            clicked = null;
            return status;
        }

        private static string Label(Selectable button)
        {
            return button == null ? "-" : button.GetComponentInChildren<TMP_Text>().text;
        }
    }
}
