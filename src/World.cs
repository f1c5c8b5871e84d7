/*
 * Game-wide time scale with freezing. timeScale reads 0 while frozen indefinitely or during a
 * timed freeze, and deltaTime multiplies Unity's frame time by that scale and by 1.5.
 */
using System.Threading.Tasks;
using UnityAsync;
using UnityEngine;
using Vo;

namespace BeastBreaker {
	public class World : VoSingleton<World> {

		//---------------------------------------
		// Class Variables
		//---------------------------------------
		static float _timeScale = 1f;
		static bool isFrozenIndefinitely = false;
		static float temporaryFreezeDuration = 0f;

		public static float timeScale { get { return isFrozen ? 0f : _timeScale; } set { _timeScale = value; } }
		public static bool isFrozen => isFrozenIndefinitely || temporaryFreezeDuration > 0f;
		public static float deltaTime => timeScale * Time.deltaTime * 1.5f;

		void Update() {
			// Timed freezes count down in Unity's frame time, and only while this singleton's
			// Update runs.
			temporaryFreezeDuration = Mathf.Max(0f, temporaryFreezeDuration - Time.deltaTime);
		}


		public static void Freeze() {
			isFrozenIndefinitely = true;
		}

		public static void Freeze( float duration ) {
			// Overlapping timed freezes keep the longer remaining time; Freeze(0.2) with 0.5
			// seconds left stays at 0.5.
			temporaryFreezeDuration = Mathf.Max(duration, temporaryFreezeDuration);
		}

		public static void Unfreeze() {
			isFrozenIndefinitely = false;
			temporaryFreezeDuration = 0f;
		}


		public static async Task WaitUntilUnfrozen() {
			await Await.Until(() => !isFrozen);
		}
	}
}
