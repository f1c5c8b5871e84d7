// The example host's prefab builder (it plays the part of Unity's prefab assets): what an attack clip's curve on
// its zone's GameObject active flag does in Unity. Unity's clips animate properties such as a child's
// GameObject.activeSelf, so the telegraphed attack's zone shows (BeastAttack.OnEnable) while its clip plays and
// is off otherwise; the Animator stand-in plays only events and StateMachineBehaviours, so the clip carries this
// behaviour instead of the curve: while its state plays, the zone at `path` under the Animator's object is active
// from `from` to `to` seconds into the clip, and it is inactive once the state is left.
using UnityEngine;

namespace BeastBreaker.Example
{
    internal sealed class ZoneActiveCurve : StateMachineBehaviour
    {
        public string path;
        public float from;
        public float to;

        public static ZoneActiveCurve Create(string path, float from, float to)
        {
            ZoneActiveCurve curve = CreateInstance<ZoneActiveCurve>();
            curve.name = "Active " + path;
            curve.path = path;
            curve.from = from;
            curve.to = to;
            return curve;
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Apply(animator, stateInfo);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Apply(animator, stateInfo);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            SetActive(animator, false);
        }

        private void Apply(Animator animator, AnimatorStateInfo stateInfo)
        {
            float normalized = stateInfo.normalizedTime;
            if (stateInfo.loop)
            {
                normalized -= Mathf.Floor(normalized);
            }
            float time = normalized * stateInfo.length;
            SetActive(animator, time >= from && time < to);
        }

        private void SetActive(Animator animator, bool active)
        {
            Transform zone = animator.transform.Find(path);
            if (zone == null)
            {
                Debug.LogError($"{animator.name}: the clip's zone '{path}' is missing");
                return;
            }
            if (zone.gameObject.activeSelf != active)
            {
                zone.gameObject.SetActive(active);
            }
        }
    }
}
