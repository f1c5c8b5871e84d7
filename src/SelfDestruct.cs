/*
 * Destroys its GameObject once the accumulated Time.deltaTime reaches selfDestructTime seconds.
 */
using UnityEngine;

namespace BeastBreaker {
	public class SelfDestruct : MonoBehaviour {
		public float selfDestructTime = 1f;

		float time;

		void Update() {
			time += Time.deltaTime;
			if (time >= selfDestructTime) {
				Destroy(gameObject);
			}
		}
	}
}
