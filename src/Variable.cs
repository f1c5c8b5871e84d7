/*
 * An integer paired with a base value that converts implicitly to and from int. An int converted
 * this way gets a base equal to itself. GetDisplayString renders the value as rich text, using the
 * configured positive colour when it is above the base and the negative colour when it is below.
 */
using BeastBreaker.UI;

namespace BeastBreaker {
	public struct Variable {
		//------------------------------------
		// Properties
		//------------------------------------
		public int value;
		public int baseValue;

		//------------------------------------
		// Lifecycle
		//------------------------------------
		public Variable(int value) {
			this.value = value;
			baseValue = value;
		}

		public Variable(int value, int baseValue) {
			this.value = value;
			this.baseValue = baseValue;
		}

		//------------------------------------
		// Conversion Operators
		//------------------------------------
		public static implicit operator int( Variable var ) {
			return var.value;
		}

		public static implicit operator Variable( int intValue ) {
			return new Variable(intValue);
		}

		//------------------------------------
		// Methods
		//------------------------------------
		public string GetDisplayString() {
			// Example: value 7 with base 5 gets the positive colour tag, 3 with base 5 gets the
			// negative one, and 5 with base 5 is plain text.
			if (value > baseValue) {
				return $"<color=#{Vo.VoHelp.ColorToHex(global::VisualSettings.I.varPositiveColor)}>" + value.ToString() + "</color>";
			}
			else if(value < baseValue ) {
				return $"<color=#{Vo.VoHelp.ColorToHex(global::VisualSettings.I.varNegativeColor)}>" + value.ToString() + "</color>";
			}
			else {
				return value.ToString();
			}
		}
	}
}
