/*
 * Overwrites textField every frame with a fixed placeholder message.
 */
using TMPro;
using UnityEngine;

namespace BeastBreaker.UI {
	public class DebugUI : MonoBehaviour {
		public TextMeshPro textField;

		void Update() {
			textField.text = "not implemented";
		}
	}
}
