/*
 * Runs one set of navigation tests against both ButtonList and SelectionGroup, using dynamic so a
 * single body drives either type. Build lays buttons out at the given local positions under a new
 * EventSystem. Press sends one Rewired action for player 0 per frame and records selectedIndex
 * after each. The menu test reads MenuStart's printed state lines instead. pendingFocusList is
 * static, so the tests that set it clear it before returning.
 */
using System;
using System.IO;
using System.Linq;
using BeastBreaker.Example.Host;
using BeastBreaker.UI;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace BeastBreaker.Tests
{
    public class NavigationTests
    {
        // ButtonList and SelectionGroup are two copies of the same navigation: each test runs on both.
        private static dynamic Build(Type type, string axis, params (float x, float y)[] positions)
        {
            EngineHost.Reset();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var menu = new GameObject("Menu");
            dynamic list = menu.AddComponent(type);
            // The axis value is parsed from the given type's own nested Axis enum, since each list
            // class declares one.
            list.axis = (dynamic)Enum.Parse(type.GetNestedType("Axis"), axis);
            foreach (var (x, y) in positions)
            {
                var button = new GameObject("Button").AddComponent<Button>();
                button.transform.SetParent(menu.transform, false);
                button.transform.localPosition = new Vector3(x, y);
                list.buttons.Add(button);
            }

            return list;
        }

        private static int[] Press(dynamic list, params int[] actions)
        {
            return actions.Select(action =>
            {
                // In these tests action 9 moves down, 6 up, 7 right and 8 left, while 2 clicks the
                // selection and 3 cancels.
                ReInput.players.GetPlayer(0).PressButton(action);
                EngineHost.RunFrame();
                return (int)list.selectedIndex;
            }).ToArray();
        }

        private static void Focus(dynamic list)
        {
            list.Focus();
            EngineHost.RunFrame();
        }

        [Theory]
        [InlineData(typeof(ButtonList))]
        [InlineData(typeof(SelectionGroup))]
        public void ActionsMoveTheFocusWrapAtTheEndsSelectClicksAndCancelLeaves(Type type)
        {
            var list = Build(type, "Vertical", (0f, 0f), (0f, -50f), (0f, -100f));
            bool clicked = false;
            ((Button)list.buttons[1]).onClick.AddListener(() => clicked = true);
            Focus(list);

            // Focus starts on index 0. Three downs go 1, 2, then wrap to 0, and two ups wrap back
            // to 2 and then reach 1.
            Assert.Equal(new[] { 1, 2, 0, 2, 1 }, Press(list, 9, 9, 9, 6, 6));
            Assert.Same(list.buttons[1].gameObject, EventSystem.current.currentSelectedGameObject);
            // Clicking fires button 1's onClick and takes the focus away from the list.
            Press(list, 2);
            Assert.True(clicked);
            Assert.False(list.isFocused);

            Focus(list);
            // Focusing again returns to the last selected index, 1.
            Assert.Equal(1, list.selectedIndex);
            Press(list, 3);
            Assert.False(list.isFocused);

            // Past either end the wrap skips the hidden first and the disabled last button: only the middle one is left.
            list.buttons[0].gameObject.SetActive(false);
            ((Button)list.buttons[2]).interactable = false;
            Focus(list);
            // With button 0 hidden and button 2 disabled, both down and up wrap back to 1.
            Assert.Equal(new[] { 1, 1 }, Press(list, 9, 6));
        }

        [Theory]
        [InlineData(typeof(ButtonList))]
        [InlineData(typeof(SelectionGroup))]
        public void ARowSkipsButtonsThatCannotBeChosenAndStopsAtItsEndsWithoutWrap(Type type)
        {
            var list = Build(type, "Horizontal", (0f, 0f), (50f, 0f), (100f, 0f), (150f, 0f));
            list.wrapSelection = false;
            ((Button)list.buttons[1]).interactable = false;
            list.buttons[2].gameObject.SetActive(false);
            Focus(list);

            // Starting at 0, right skips disabled 1 and hidden 2 to reach 3, then stays at 3. Left
            // skips back to 0, then stays at 0.
            Assert.Equal(new[] { 3, 3, 0, 0 }, Press(list, 7, 7, 8, 8));

            // With no button to choose the list does not take the focus; it does again once one can be chosen.
            Press(list, 3);
            ((Button)list.buttons[0]).interactable = false;
            ((Button)list.buttons[3]).interactable = false;
            Focus(list);
            Assert.False(list.isFocused);
            ((Button)list.buttons[3]).interactable = true;
            Focus(list);
            // Once button 3 is interactable again, focusing selects it as the only choosable one.
            Assert.Equal(3, list.selectedIndex);
        }

        [Theory]
        [InlineData(typeof(ButtonList))]
        [InlineData(typeof(SelectionGroup))]
        public void AGridMovesToTheNearestButtonEachWayAndStopsAtItsEdges(Type type)
        {
            var list = Build(type, "Grid", (0f, 0f), (100f, 0f), (200f, 0f), (0f, -100f), (100f, -100f), (200f, -100f));
            // BuildGridMap is called after the buttons are placed, which gives a 3 by 2 grid: 0 1
            // 2 over 3 4 5.
            list.BuildGridMap();
            Focus(list);

            // From 0: right 1, down 4, right 5, right stays 5, up 2, up stays 2, left 1, left 0,
            // left stays 0, down 3.
            Assert.Equal(new[] { 1, 4, 5, 5, 2, 2, 1, 0, 0, 3 }, Press(list, 7, 9, 7, 7, 6, 6, 8, 8, 8, 9));
        }

        [Fact]
        public void TheMenuStartMovesPastTheDisabledButtonOpensTheGridAndCancelsBackToTheList()
        {
            EngineHost.Reset();
            var output = new StringWriter();
            CommandInterpreter menu = MenuStart.Open(output);
            menu.Begin();
            foreach (string line in new[] { "press 9", "press 2", "press 7", "press 9", "press 3" })
            {
                menu.Execute(line);
            }

            // Begin and each of the five commands print one "(list; grid; clicked)" line. The down
            // press skips to Equipment, the click opens the grid at Sword, right and down move to
            // Bow and Spellbook, and cancel returns to Equipment.
            Assert.Equal(new[] { "list: Fight; grid: -; clicked: -", "list: Equipment; grid: -; clicked: -",
                "list: -; grid: Sword; clicked: Equipment", "list: -; grid: Bow; clicked: -",
                "list: -; grid: Spellbook; clicked: -", "list: Equipment; grid: -; clicked: -" },
                output.ToString().Split('\n').Where(line => line.StartsWith("  (")).Select(line => line.Trim().Trim('(', ')')));
            // The static pending list is cleared so that later tests do not find this menu waiting
            // for focus.
            ButtonList.pendingFocusList = null;
        }

        [Fact]
        public void APendingButtonListTakesTheFocusOnAnIntentionPress()
        {
            var list = Build(typeof(ButtonList), "Vertical", (0f, 0f), (0f, -50f));
            ButtonList.pendingFocusList = list;
            EngineHost.RunFrame();
            // Running a frame alone does not hand the focus to the pending list; it takes the
            // focus only on the press that follows.
            Assert.False(list.isFocused);

            Press(list, 9);
            Assert.True(list.isFocused);
            ButtonList.pendingFocusList = null;
        }
    }
}
