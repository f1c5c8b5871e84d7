/*
 * Manages keyboard or gamepad selection over a list of UI Selectables, with at most one group
 * focused at a time through the static focusedList. Focus picks a starting button, skipping
 * inactive or non-interactable ones, and Update reads Rewired player 0 each frame to move along a
 * horizontal or vertical list or through a precomputed grid map, click the selection or drop
 * focus. Update skips its first frame after focusing. In grid mode BuildGridMap must be rerun when
 * buttons change, since navigation indexes gridMap by selectedIndex.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

namespace BeastBreaker.UI {

  public class SelectionGroup : MonoBehaviour {

    /// <summary>
    /// Shared across all instances; Focus logs an error but still takes over when another group
    /// already holds it.
    /// </summary>
    public static SelectionGroup focusedList { get; private set; }

    public static bool isAnythingFocused => focusedList != null;

    public enum Axis {
      Horizontal,
      Vertical,
      Grid,
    }

    public class NavigationMap {

      public int index;

      public DirData left  = new DirData();
      public DirData right = new DirData();
      public DirData up    = new DirData();
      public DirData down  = new DirData();

      /// <summary>
      /// Best neighbour found so far in one direction; index -1 means none.
      /// </summary>
      public class DirData {

        public int index = -1;

        public float dist  = float.MaxValue;
        public float delta = float.MaxValue;

        public void Clear() {
          index = -1;

          dist  = float.MaxValue;
          delta = float.MaxValue;
        }

        /// <summary>
        /// Prefers the smaller off-axis offset (delta); distance along the axis only breaks
        /// near-ties. Example: a button 5 right and 0 up beats one 1 right and 2 up.
        /// </summary>
        public bool IsCloser(float dist, float delta) {
          if (delta < this.delta) { return true; }
          if (!Mathf.Approximately(delta, this.delta)) { return false; }
          if (dist < this.dist) { return true; }
          return false;
        }

      }

    }

    public List<Selectable> buttons = new List<Selectable>();

    public Action onGainFocus;
    public Action onLoseFocus;
    public Action onChangeFocus;

    public bool isFocused { get; private set; }
    public  int selectedIndex { get; private set; }

    [Header("Behavior")]
    [Tooltip("Automatically use the Select action to click buttons")]
    public bool autoClick = true;

    public bool isUnsafe { get; set; }
    public bool canManuallyLoseFocus = true;
    public bool loseFocusOnConfirm = true;

    public Axis axis;
    public bool wrapSelection = true;

    public Selectable selectedButton {
      get {
        if (!isFocused) { return null; }
        return buttons[selectedIndex];
      }
    }

    public bool hasButtons => buttons.Count > 0;

    public List<NavigationMap> gridMap = new List<NavigationMap>();
    public bool          firstFrame { get; private set; }
    public bool          resetIndexOnFocus;

    public void Focus(int selectIndex = -1, bool fireEvent = true) {
      if (!isFocused && focusedList != null) {
        Debug.LogError(
          $"ButtonList: Trying to focus on {name}, but {focusedList} is already selected",
          focusedList);
      }

      if (buttons.Count == 0) {
        Debug.LogError("ButtonList has no valid options!", this);
        return;
      }

      if (!isFocused) {
        isFocused = true;
        focusedList = this;

        if (fireEvent) { onGainFocus?.Invoke(); }

        if (resetIndexOnFocus) {
          selectedIndex = 0;
        }

        // Stepping back then forward keeps the current index if usable or moves to the next usable
        // one; e.g. index 0 becomes -1 and GetNextButtonIndex(1) returns 0 when button 0 is active
        // and interactable.
        selectedIndex--;
        selectedIndex = GetNextButtonIndex(1);
        // Negative only when every button was skipped and GetNextButtonIndex fell back to the
        // decremented index.
        if (selectedIndex < 0) {
          Debug.LogError("ButtonList has no valid options!", this);
          selectedIndex = 0;
          LoseFocus(fireEvent);
          return;
        }

        firstFrame = true;

        // An explicit selectIndex replaces the computed one and is used as given.
        SelectButton(selectIndex != -1 ? selectIndex : selectedIndex,
          true, fireEvent);
      }
      else {
        if (selectIndex != -1) {
          // When already focused, only an explicit index changes the selection, clamped into
          // range.
          SelectButton(Mathf.Clamp(selectIndex, 0, buttons.Count - 1),
            false, fireEvent);
        }
      }
    }

    public void Focus(Button onButton) {
      // IndexOf gives -1 for a button not in the list, which Focus treats as no explicit choice.
      Focus(buttons.IndexOf(onButton));
    }

    public void LoseFocus(bool fireEvent = true) {
      if (!isFocused) { return; }

      isFocused = false;
      focusedList = null;

      if (fireEvent) { onLoseFocus?.Invoke(); }
    }

    public static void LoseFocusAll() {
      if (focusedList != null) {
        focusedList.LoseFocus();
      }
    }

    void OnDisable() {
      LoseFocus();
    }

    void Update() {
      if (!isFocused) { return; }

      if (firstFrame) {
        firstFrame = false;
        return;
      }

      Rewired.Player input = ReInput.players.GetPlayer(0);

      if (axis == Axis.Grid) {
        if (buttons.Count != gridMap.Count) {
          Debug.LogError(
            "Grid Map was not rebuilt when button list changed!");
        }

        // Horizontal and vertical are checked separately, so one frame can move right and then up
        // from the new index.
        if (input.GetButtonRepeating(7)) {
          NavigationMap map = gridMap[selectedIndex];

          if (map.right.index != -1) {
            SelectButton(map.right.index, false);
          }
        }
        else if (input.GetButtonRepeating(8)) {
          NavigationMap map = gridMap[selectedIndex];

          if (map.left.index != -1) {
            SelectButton(map.left.index, false);
          }
        }

        if (input.GetButtonRepeating(6)) {
          NavigationMap map = gridMap[selectedIndex];

          if (map.up.index != -1) {
            SelectButton(map.up.index, false);
          }
        }
        else if (input.GetButtonRepeating(9)) {
          NavigationMap map = gridMap[selectedIndex];

          if (map.down.index != -1) {
            SelectButton(map.down.index, false);
          }
        }
      }
      else {
        int nextKey = axis == Axis.Horizontal
          ? /* Navigate Right */ 7 : /* Navigate Down */ 9;
        int backKey = axis == Axis.Horizontal
          ? /* Navigate Left */ 8 : /* Navigate Up */ 6;

        if (input.GetButtonRepeating(nextKey)) {
          SelectButton(GetNextButtonIndex(1), false);
        }
        else if (input.GetButtonRepeating(backKey)) {
          SelectButton(GetNextButtonIndex(-1), false);
        }
      }

      // Returning after a click means Cancel is not read in the same frame.
      if (autoClick && input.GetButtonDown(2)) {
        // Select. Click the selected button
        ClickSelectedButton();
        return;
      }

      // Cancel. Leave focus of this selector group
      if (canManuallyLoseFocus && input.GetButtonDown(3)) {
        LoseFocus();
      }
    }

    public void ClickSelectedButtonIfReady() {
      // Ignored on the focusing frame, matching Update's skip.
      if (!firstFrame) {
        ClickSelectedButton();
      }
    }

    public void ClickSelectedButton() {
      // Only Button instances are clicked; other Selectables and the unfocused null case do
      // nothing.
      if (selectedButton is Button button) {

        // Focus is dropped before invoking, so a click handler can focus another group without the
        // already-focused error.
        if (loseFocusOnConfirm) { LoseFocus(); }

        button.onClick?.Invoke();
      }
    }

    int GetNextButtonIndex(int dir) {
      if (dir == 0) {
        Debug.LogError("ButtonList: Next Button Index Direction cannot be Zero",
          this);
      }

      // Example with 4 buttons and wrapping: from index 3, dir 1 gives 4, which wraps to 0.
      int newIndex = selectedIndex + dir;

      if (newIndex < 0) {
        if (!wrapSelection) {
          return selectedIndex;
        }
        else {
          newIndex = buttons.Count - 1;
        }
      }
      else if (newIndex >= buttons.Count) {
        if (!wrapSelection) { return selectedIndex; }
        else { newIndex = 0; }
      }

      // Walks in dir past inactive or non-interactable buttons; after buttons.Count steps without
      // a usable one it keeps the current index.
      int tries = 0;
      while (!buttons[newIndex].gameObject.activeInHierarchy
             || !buttons[newIndex].interactable) {
        newIndex += dir;

        if (dir < 0 && newIndex < 0) {
          if (!wrapSelection) { return selectedIndex; }
          newIndex = buttons.Count - 1;
        }
        else if (dir > 0 && newIndex >= buttons.Count) {
          if (!wrapSelection) { return selectedIndex; }
          newIndex = 0;
        }

        if (++tries >= buttons.Count) { return selectedIndex; }
      }

      return newIndex;
    }

    void SelectButton(int index, bool forceSelection = false,
                      bool fireEvent = true) {
      // Reselecting the same index is skipped unless forced, so onChangeFocus fires only on real
      // changes.
      if (index == selectedIndex && !forceSelection) { return; }

      selectedIndex = index;
      buttons[selectedIndex].Select();

      if (fireEvent) {
        onChangeFocus?.Invoke();
      }
    }

    public void ReplaceFullList(List<Selectable> newList) {
      buttons = newList;

      if (isFocused) {
        // An emptied list drops focus.
        if (buttons.Count == 0) {
          LoseFocus();
        }

        // Keeps the old index within the new list, e.g. index 5 on a 3-item list becomes 2.
        selectedIndex = Mathf.Clamp(selectedIndex, 0, buttons.Count - 1);
        SelectButton(selectedIndex);
      }
    }

    public void BuildGridMap() {
      // One entry per button in list order, so gridMap[i] describes buttons[i].
      gridMap = new List<NavigationMap>();

      for (var i = 0; i < buttons.Count; i++) {
        NavigationMap nav = new NavigationMap();
        nav.index = i;
        gridMap.Add(nav);
      }

      for (var i = 0; i < buttons.Count; i++) {
        // Inactive buttons keep an empty map and are never chosen as neighbours.
        if (!buttons[i].gameObject.activeInHierarchy) { continue; }

        NavigationMap nav = gridMap[i];

        Vector2 thisPos = buttons[i].transform.position;

        for (var j = 0; j < buttons.Count; j++) {
          if (i == j) { continue; }
          if (!buttons[j].gameObject.activeInHierarchy) { continue; }

          Vector2 thatPos = buttons[j].transform.position;
          float deltaX   = thatPos.x - thisPos.x;
          float deltaXAbs = Mathf.Abs(deltaX);
          float deltaY   = thatPos.y - thisPos.y;
          float deltaYAbs = Mathf.Abs(deltaY);

          if (deltaXAbs == 0 && deltaYAbs == 0) {
            Debug.LogError("Trying to build grid with overlapping buttons: " +
                           buttons[i].name + " / " + buttons[j].name);
          }
          else {
            // Right/left is decided by x and up/down by y, so one button can fill a horizontal and
            // a vertical slot. Example: from (0,0), a button at (3,1) is right with dist 3, delta
            // 1 and up with dist 1, delta 3.
            if (thatPos.x > thisPos.x &&
                nav.right.IsCloser(deltaX, deltaYAbs)) {
              nav.right.dist  = deltaX;
              nav.right.delta = deltaYAbs;
              nav.right.index = j;
            }
            else if (thatPos.x < thisPos.x &&
                     nav.left.IsCloser(-deltaX, deltaYAbs)) {
              nav.left.dist  = -deltaX;
              nav.left.delta = deltaYAbs;
              nav.left.index = j;
            }

            if (thatPos.y > thisPos.y && nav.up.IsCloser(deltaY, deltaXAbs)) {
              nav.up.dist  = deltaY;
              nav.up.delta = deltaXAbs;
              nav.up.index = j;
            }
            else if (thatPos.y < thisPos.y &&
                     nav.down.IsCloser(-deltaY, deltaXAbs)) {
              nav.down.dist  = -deltaY;
              nav.down.delta = deltaXAbs;
              nav.down.index = j;
            }
          }
        }
      }
    }

  }

}
