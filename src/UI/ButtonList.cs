/*
 * Adds keyboard and gamepad navigation to a list of UI Selectables, and the static focusedList
 * points at the list that last gained focus. Focus picks a usable button and selects it. Update
 * then reads player 0's Rewired actions to move the selection, either along the list or, in Grid
 * mode, through the neighbour table built by BuildGridMap, and to click or drop focus. An
 * unfocused list set as pendingFocusList focuses itself when GameManager reports the intention
 * button. LoseFocus clears the EventSystem highlight and the static reference, and disabling the
 * object also loses focus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vo;

namespace BeastBreaker.UI {
	public class ButtonList : MonoBehaviour {
		//------------------------------------
		// Class Variables
		//------------------------------------
		public static ButtonList pendingFocusList { get; set; }
		/// <summary>
		/// Set by Focus and cleared by LoseFocus. When another list already holds it, Focus logs an
		/// error but still takes it over.
		/// </summary>
		public static ButtonList focusedList { get; private set; }
		public static bool isAnythingFocused => focusedList != null;

		//------------------------------------
		// Enums
		//------------------------------------
		public enum Axis { Horizontal, Vertical, Grid }

		//---------------------------------------
		// Inspector Properties
		//---------------------------------------
		public List<Selectable> buttons = new List<Selectable>();

		[Header("Behavior")]
		[Tooltip("Automatically use the Select action to click buttons")]
		public bool autoClick = true;
		public bool canManuallyLoseFocus = true;
		public Axis axis;
		public bool resetIndexOnFocus = false;
		public bool loseFocusOnConfirm = true;
		public bool wrapSelection = true;

		public Action onGainFocus;
		public Action onLoseFocus;
		public Action onChangeFocus;

		//------------------------------------
		// State
		//------------------------------------
		public bool isUnsafe { get; set; }
		public bool isFocused { get; private set; }
		public int selectedIndex { get; private set; }
		/// <summary>
		/// Returns null whenever the list is not focused, so code that needs the button after
		/// losing focus must read it first.
		/// </summary>
		public Selectable selectedButton { get {
				if (!isFocused) { return null; }
				return buttons[selectedIndex];
			} }
		public bool hasButtons => buttons.Count > 0;

		//------------------------------------
		// Internal Objects
		//------------------------------------
		public bool firstFrame { get; private set; }

		//------------------------------------
		// Grid Navigation
		//------------------------------------
		public List<NavigationMap> gridMap = new List<NavigationMap>();

		//----------------------------------------------
		// Methods
		//----------------------------------------------

		public void Focus( int selectIndex = -1, bool fireEvent = true ) {
			if( !isFocused && focusedList != null ) {
				Debug.LogError($"ButtonList: Trying to focus on {name}, but {focusedList} is already selected", focusedList);
			}
			if (buttons.Count == 0) {
				Debug.LogError("ButtonList has no valid options!", this);
				return;
			}
			if (!isFocused) {
				isFocused = true;
				focusedList = this;
				GameManager.Log($"ButtonList: {name} Gains Focus", LogFilter.Input, this);

				if (fireEvent) {
					onGainFocus?.Invoke();
				}

				if (resetIndexOnFocus) {
					selectedIndex = 0;
				}
				selectedIndex--; // Pseudo-hack: To avoid having to play a highlight animation on the selected button, GetNextButtonIndex can return 0 here to simulate already being selected
				// Example: a stored index of 2 becomes 1, and the forward search returns 2 again
				// if that button is usable, so the previous selection comes back. With
				// resetIndexOnFocus the index goes from 0 to -1, and the search starts at 0.
				selectedIndex = GetNextButtonIndex(1);
				// A negative result comes from a search that started at -1 and found no active,
				// interactable button.
				if (selectedIndex < 0) {
					Debug.LogError("ButtonList has no valid options!", this);
					selectedIndex = 0;
					LoseFocus(fireEvent);
					return;
				}
				// firstFrame makes the next Update skip all input, and ClickSelectedButtonIfReady
				// refuses to click until that frame has passed.
				firstFrame = true;
				// Selection is forced even when the index is unchanged, so the button still
				// receives Select.
				SelectButton(selectIndex == -1 ? selectedIndex : selectIndex, true, fireEvent);
			}
			else {
				// Focusing a list that is already focused only moves the selection, clamped into
				// range. It does nothing when selectIndex is -1.
				if (selectIndex != -1) {
					SelectButton(Mathf.Clamp(selectIndex, 0, buttons.Count - 1), false, fireEvent);
				}
			}
		}

		public void Focus( Button onButton ) {
			Focus(buttons.IndexOf(onButton));
		}

		public void LoseFocus( bool fireEvent = true ) {
			if (!isFocused) { return; }
			// Try to ensure the highlighted button is no longer highlighted
			if (EventSystem.current != null) {
				var eventSystem = EventSystem.current.GetComponent<EventSystem>();
				if(eventSystem.currentSelectedGameObject != null && buttons.Contains(eventSystem.currentSelectedGameObject.GetComponent<Selectable>()) ) {
					eventSystem.SetSelectedGameObject(null);
				}
			}
			isFocused = false;
			focusedList = null;
			GameManager.Log($"ButtonList: {name} Lost Focus", LogFilter.Input, this);

			if (fireEvent) {
				onLoseFocus?.Invoke();
			}
		}

		public static void LoseFocusAll() {
			if( focusedList != null ) {
				focusedList.LoseFocus(fireEvent: true);
			}
		}

		void OnDisable() {
			LoseFocus(fireEvent: true);
		}

		void Update() {
			if( firstFrame ) { firstFrame = false; return; }
			if( !isFocused ) {
				if( pendingFocusList == this) {
					// An unfocused list reacts only when it is the pending list and the intention
					// button is pressed.
					if( GameManager.IsIntentionButtonDown() ) {
						Focus();
					}
				}
				return;
			}
			var player = Rewired.ReInput.players.GetPlayer(0);
			if (axis == Axis.Grid) {
				// gridMap needs one entry per button. A mismatch is only logged, and the lookups
				// below index gridMap by selectedIndex.
				if(buttons.Count != gridMap.Count ) {
					Debug.LogError("Grid Map was not rebuilt when button list changed!");
				}
				
				// The left-right and up-down checks are separate, so one frame can move sideways
				// and then vertically from the new position. A neighbour index of -1 means there
				// is none in that direction.
				if(player.GetButtonRepeating(7)) {
					var map = gridMap[selectedIndex];
					if(map.right.index != -1 ) {
						SelectButton(map.right.index);
					}
				}
				else if(player.GetButtonRepeating(8)) {
					var map = gridMap[selectedIndex];
					if(map.left.index != -1 ) {
						SelectButton(map.left.index);
					}
				}
				if(player.GetButtonRepeating(6)) { 
					var map = gridMap[selectedIndex];
					if(map.up.index != -1 ) {
						SelectButton(map.up.index);
					}
				}
				else if(player.GetButtonRepeating(9)) {
					var map = gridMap[selectedIndex];
					if(map.down.index != -1 ) {
						SelectButton(map.down.index);
					}
				}
			}
			else {
				// In Horizontal mode, action 7 moves forward and 8 moves back; these are the
				// actions the grid treats as right and left. Vertical mode advances on 9 and goes
				// back on 6, which the grid treats as down and up.
				var upInput = axis == Axis.Horizontal ? 7 : 9;
				var downInput = axis == Axis.Horizontal ? 8 : 6;
				if (player.GetButtonRepeating(upInput)) {
					SelectButton(GetNextButtonIndex(1));
				}
				else if (player.GetButtonRepeating(downInput)) {
					SelectButton(GetNextButtonIndex(-1));
				}
			}

			if (autoClick) {
				if (player.GetButtonDown(2)) {
					ClickSelectedButton();
					// LoseFocus fired as an onclick method
					return;
				}
			}
			if (canManuallyLoseFocus) {
				if (player.GetButtonDown(3)) {
					LoseFocus(fireEvent: true);
				}
			}
		}

		public void ClickSelectedButtonIfReady() {
			if (firstFrame) { return; }
			ClickSelectedButton();
		}

		/// <summary>
		/// Only Button selectables can be clicked. The button is captured before LoseFocus because
		/// selectedButton returns null once unfocused. onClick runs after focus is released, so a
		/// handler can focus another list without the already-focused error.
		/// </summary>
		public void ClickSelectedButton() {
			if (selectedButton is Button) {
				var button = (Button)selectedButton;
				if (loseFocusOnConfirm) {
					LoseFocus(fireEvent: true);
				}
				button.onClick?.Invoke();
			}
		}

		/// <summary>
		/// Steps from selectedIndex in direction dir, wrapping at either end when wrapSelection is
		/// on, and returns the first active, interactable button within Count tries. Otherwise, or
		/// when a step would leave the list without wrapping, it returns selectedIndex unchanged.
		/// Example with four buttons, selected 3, dir 1 and wrapping: it tries 0, then 1 if 0 is
		/// inactive.
		/// </summary>
		int GetNextButtonIndex( int dir ) {
			if( dir == 0 ) {
				Debug.LogError("ButtonList: Next Button Index Direction cannot be Zero", this);
			}
			var nextIndex = selectedIndex + dir;
			if (nextIndex < 0) {
				if (!wrapSelection) { return selectedIndex; }
				nextIndex = buttons.Count - 1;
			}
			else if (nextIndex >= buttons.Count ) {
				if (!wrapSelection) { return selectedIndex; }
				nextIndex = 0;
			}
			for (var tries = 0; tries < buttons.Count; tries++) {
				if (buttons[nextIndex].gameObject.activeInHierarchy && buttons[nextIndex].interactable) {
					return nextIndex;
				}
				nextIndex += dir;
				if (dir < 0 && nextIndex < 0) {
					if (!wrapSelection) { return selectedIndex; }
					nextIndex = buttons.Count - 1;
				}
				else if (dir > 0 && nextIndex >= buttons.Count ) {
					if (!wrapSelection) { return selectedIndex; }
					nextIndex = 0;
				}
			}
			return selectedIndex;
		}

		void SelectButton( int index, bool forceSelection = false, bool fireEvent = true ) {
			// Choosing the same index again is skipped unless forced, so onChangeFocus fires only
			// on a real change.
			if (index == selectedIndex && !forceSelection) {
				return;
			}
			selectedIndex = index;
			buttons[selectedIndex].Select();
			if (fireEvent) {
				onChangeFocus?.Invoke();
			}
		}

		/// <summary>
		/// Replaces the entire list of buttons and updates the selection, if necessary
		/// </summary>
		public void ReplaceFullList(List<Selectable> newList) {
			buttons = newList;
			if (isFocused) {
				if (buttons.Count == 0) {
					LoseFocus();
					return;
				}
				// The clamp keeps the old position where possible; for example, index 4 in a new
				// three-button list becomes 2.
				selectedIndex = Mathf.Clamp(selectedIndex, 0, buttons.Count - 1);
				SelectButton(selectedIndex);
			}
		}

		//----------------------------------------------
		// Grid Navigation
		//----------------------------------------------

		public void BuildGridMap() {
			// Initialize the map with our known indices
			gridMap = new List<NavigationMap>();
			// Each button gets one entry with all four directions empty (-1). Inactive buttons
			// keep no neighbours and are never picked as one.
			for (int i = 0; i < buttons.Count; i++) {
				var nav = new NavigationMap();
				nav.index = i;
				gridMap.Add(nav);
			}
			// Calculate positions
			for (int i = 0; i < buttons.Count; i++) {
				if (buttons[i].gameObject.activeInHierarchy) {
					var map = gridMap[i];
					var pos = buttons[i].transform.position;
					for (int j = 0; j < buttons.Count; j++) {
						if (i != j && buttons[j].gameObject.activeInHierarchy) {
							var targetPos = buttons[j].transform.position;
							var deltaX = targetPos.x - pos.x;
							var deltaXabs = Mathf.Abs(deltaX);
							var deltaY = targetPos.y - pos.y;
							var deltaYabs = Mathf.Abs(deltaY);
							if (deltaXabs == 0 && deltaYabs == 0) {
								Debug.LogError("Trying to build grid with overlapping buttons: " + buttons[i].name + " / " + buttons[j].name);
							}
							// Buttons strictly to the right or left compete on perpendicular
							// offset first and distance second. Example from (0,0): (10,1) beats
							// (5,3) for right because its offset 1 is smaller than 3. A button
							// with the same x is neither left nor right.
							if (targetPos.x > pos.x && map.right.IsCloser(deltaX, deltaYabs)) {
								map.right.dist = deltaX;
								map.right.delta = deltaYabs;
								map.right.index = j;
							}
							else if (targetPos.x < pos.x && map.left.IsCloser(-deltaX, deltaYabs)) {
								map.left.dist = -deltaX;
								map.left.delta = deltaYabs;
								map.left.index = j;
							}
							// Up and down are chosen independently of left and right, so one
							// button can be both the right and the up neighbour.
							if (targetPos.y > pos.y && map.up.IsCloser(deltaY, deltaXabs)) {
								map.up.dist = deltaY;
								map.up.delta = deltaXabs;
								map.up.index = j;
							}
							else if (targetPos.y < pos.y && map.down.IsCloser(-deltaY, deltaXabs)) {
								map.down.dist = -deltaY;
								map.down.delta = deltaXabs;
								map.down.index = j;
							}
						}
					}
				}
			}
		}

		//----------------------------------------------
		// Supporting Classes
		//----------------------------------------------

		public class NavigationMap {
			public int index;
			public DirData left = new();
			public DirData right = new();
			public DirData up = new();
			public DirData down = new();

			public class DirData {
				public int index = -1;
				public float dist = float.MaxValue;
				public float delta = float.MaxValue;

				/// <summary>
				/// Restores the empty state set by the field initialisers.
				/// </summary>
				public void Clear() {
					index = -1;
					dist = float.MaxValue;
					delta = float.MaxValue;
				}

				/// <summary>
				/// The first candidate always wins because the stored offset starts at
				/// float.MaxValue. Offsets that are equal under Mathf.Approximately fall back to
				/// the smaller distance, and a full tie keeps the earlier button.
				/// </summary>
				public bool IsCloser( float dist, float delta ) {
					if (delta < this.delta) { return true; }
					if (!Mathf.Approximately(delta, this.delta)) { return false; }
					if (dist < this.dist) { return true; }
					return false;
				}
			}
		}
	}
}
