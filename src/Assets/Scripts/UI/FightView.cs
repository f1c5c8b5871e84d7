using BeastBreaker.Player.Items;
using BeastBreaker.Player.Weapons;
using BeastBreaker.Data;
using TMPro;
using UnityEngine;
using Vo;
using BeastBreaker.Beasts;
using BeastBreaker.Graphics;

namespace BeastBreaker.UI {
	public class FightView : MonoBehaviour {

		[Header("Pointers")]
		public RectTransform playfield;
	}
}
