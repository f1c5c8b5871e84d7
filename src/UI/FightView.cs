/*
 * Holds an inspector-assigned playfield RectTransform and has no behaviour of its own.
 */
using BeastBreaker.Player.Weapons;
using BeastBreaker.Data;
using TMPro;
using UnityEngine;
using Vo;
using BeastBreaker.Beasts;

namespace BeastBreaker.UI {
	public class FightView : MonoBehaviour {

		[Header("Pointers")]
		public RectTransform playfield;
	}
}
