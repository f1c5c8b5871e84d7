/*
 * Plays a one-shot text pulse: font size and alpha follow two curves over animTime, and then the
 * object deactivates itself. ShowAlert returns after awaitTime, independently of how long the
 * animation still runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityAsync;
using UnityEngine;
using Vo;

namespace BeastBreaker.Beasts
{
    public class BeastConditionAlertView : MonoBehaviour
    {
        [Range(0f, 1.5f)]
        public float awaitTime = 0.1f;
        [Range(0.1f, 2.5f)]
        public float animTime = 0.1f;

        public AnimationCurve sizeCurve;
        public AnimationCurve alphaCurve;

        public float maxFontSize = 200f;
        public TMPro.TMP_Text textField;
        
        private int animId;

        public async Task ShowAlert()
        {
            gameObject.SetActive(true);
            StartCoroutine(AnimateCo());

            await Await.Seconds(awaitTime)
                .ConfigureAwait(this);
        }

        IEnumerator AnimateCo()
        {
            // A newer run bumps the id, so an older loop stops after its next frame without
            // deactivating the object. Example: with animTime 0.5 at 0.1 s per frame, the curves
            // are sampled at 0.2, 0.4 and on up to 1.0.
            animId++;
            var id = animId;

            var t = 0f;
            while (t < animTime)
            {
                t += Time.deltaTime;
                var percent = Mathf.Clamp01(t / animTime);
                
                //text!
                textField.fontSizeMax = maxFontSize * sizeCurve.Evaluate(percent);
                textField.color = textField.color.HardAlpha(alphaCurve.Evaluate(percent));
                
                yield return null;
                
                if (id != animId) yield break;
            }

            gameObject.SetActive(false);
        }
    }
}
