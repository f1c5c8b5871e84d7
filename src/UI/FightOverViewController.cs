/*
 * Maps the end condition to one of three strings that can be edited in the inspector, then shows
 * the panel and logs the text.
 */
using TMPro;
using UnityEngine;

namespace BeastBreaker.UI
{
    /// <summary>
    /// The panel shown when a fight ends, saying how it ended.
    /// </summary>
    public class FightOverViewController : MonoBehaviour
    {
        [Header("Pointers")]
        public GameObject panel;
        public TMP_Text resultText;

        [Header("Strings")]
        public string victoryString = "Victory!";
        public string defeatString = "Defeat";
        public string fledString = "The beast fled";

        public void EndFight(EndCondition endCondition)
        {
            switch (endCondition)
            {
                case EndCondition.PLAYER_WIN:
                    resultText.text = victoryString;
                    break;
                case EndCondition.PLAYER_DIED:
                    resultText.text = defeatString;
                    break;
                case EndCondition.BEAST_FLED:
                    resultText.text = fledString;
                    break;
                // Any other condition shows its enum name.
                default:
                    resultText.text = endCondition.ToString();
                    break;
            }

            panel.SetActive(true);
            // The log reads the text back from resultText, so it matches what the panel shows.
            GameManager.Log($"Fight Over: {resultText.text}", LogFilter.UI, this);
        }
    }
}
