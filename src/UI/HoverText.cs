/*
 * Turns |TAG:label| markers into colored TextMeshPro links and reports which link the pointer is
 * over. While the pointer is inside, Update asks TextMeshPro each frame for the link under the
 * mouse, and SetLinkIndex fires the exit then enter callbacks only when that index changes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Vo;

namespace BeastBreaker.UI {

  public class HoverText : MonoBehaviour,
    IPointerEnterHandler, IPointerExitHandler {

    public Action<string> onPointerEnterLink;
    public Action onPointerExitLink;

    public TextMeshProUGUI textField;

    bool isHovering;
    /// <summary>
    /// -1 means no link is hovered.
    /// </summary>
    int onLinkIndex = -1;

    void Reset() {
      textField = GetComponent<TextMeshProUGUI>();
    }

    void Update() {
      if (!isHovering) { return; }

      SetLinkIndex(TMP_TextUtilities
                     .FindIntersectingLink(textField, Input.mousePosition,
                        null /* for Overlay */));
    }

    void SetLinkIndex(int setIndex) {
      if (setIndex == onLinkIndex) {
        return;
      }

      if (onLinkIndex != -1) {
        onPointerExitLink?.Invoke();
      }

      onLinkIndex = setIndex;

      if (onLinkIndex != -1) {
        TMP_LinkInfo linkInfo
          = textField.textInfo.linkInfo[onLinkIndex];

        onPointerEnterLink?.Invoke(linkInfo.GetLinkID());
      }
    }

    public void SetText(string text) {
      textField.text = CreateLinks(text);
      // Resetting hover fires exit for any old link; the next Update fires enter for whatever link
      // of the new text is under the mouse.
      SetLinkIndex(-1);
    }

    string CreateLinks(string text) {
      // Caps the loop at 25 links per string.
      int safety = 0;
      int i = text.IndexOf('|');

      while (i != -1 && safety < 25) {
        // j is the length of the text between the two pipes; negative when no closing pipe
        // follows.
        int j = text.IndexOf('|', i + 1) - (i + 1);
        if (j < 0) {
          Debug.LogError("Trying to display link without a closing '|': " + text);
          return text;
        }

        string link = text.Substring(i + 1, j);

        int k = link.IndexOf(':');
        if (k == -1) {
          Debug.LogError(
            "Trying to display link without proper address tag: " + link
          );

          return text;
        }

        string tag = link.Substring(0, k);
        string label = link.Substring(k + 1);

        string targetAddress = "";

        switch (tag) {
          case "P":
            targetAddress = "PlayerAbilities/" + label;
            break;
          case "S":
            targetAddress = "StatusEffects/" + label;
            break;
          case "W":
            targetAddress = "SpawnEffects/" + label;
            break;
          default:
            Debug.LogWarning("Unrecognized link tag! " + link);
            targetAddress = "";
            break;
        }

        string colorHex
          = VoHelp.ColorToHex(VisualSettings.I.hoverColor);
        string linkTag
          = "<color=#" + colorHex + "><link=\"" + targetAddress + "\">"
            + label + "</link></color>";

        // Example: in "Hit |S:Burn| now", i is 4 and j is 6, so the 8 characters "|S:Burn|" are
        // replaced by the link markup.
        text = text.Remove(i, j + 2);
        text = text.Insert(i, linkTag);

        // Searching resumes at the start of the inserted markup.
        i = text.IndexOf('|', i);
        safety++;
      }

      return text;
    }

    public void OnPointerEnter(PointerEventData pointerData) {
      isHovering = true;
    }

    public void OnPointerExit(PointerEventData pointerData) {
      isHovering = false;
      SetLinkIndex(-1);
    }

  }

}
