/*
 * Sits on an animator state and sends Signal_OnAnimationComplete to the animator's GameObject once
 * per entry into the state. It fires the first time normalized time reaches 1, either during an
 * update or on exit. The clip name is only used for the log line.
 */
using UnityEngine;

namespace BeastBreaker {
	public class SignalAnimationComplete : StateMachineBehaviour {
		bool signaled;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			signaled = false;
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			if (!signaled && stateInfo.normalizedTime >= 1f) {
				Signal(animator, layerIndex);
			}
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			if (!signaled && stateInfo.normalizedTime >= 1f) {
				Signal(animator, layerIndex);
			}
		}

		void Signal(Animator animator, int layerIndex) {
			if (animator == null) {
				GameManager.Log("Animation complete, but animator is null.", LogFilter.Animation, animator);
				return;
			}
			// Find our animation name to make debugging easier
			string animName = "Animation_Name_Not_Found";
			try {
				// Indexing [0] throws when the layer has no clip. The catch absorbs this, so the
				// placeholder name is logged and the signal still goes out.
				animName = animator.GetCurrentAnimatorClipInfo(layerIndex)[0].clip.name;
			}
			catch {
			}
			GameManager.Log($"{animator.name}: Animation Complete ({animName})", LogFilter.Animation, animator);
			animator.gameObject.SendMessage("Signal_OnAnimationComplete");
			signaled = true;
		}
	}
}
