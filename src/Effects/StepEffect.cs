/*
 * Fading footprint: for 0.75 seconds its sprite's alpha follows SmoothIn of the time remaining,
 * times 0.3, and then the object destroys itself.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Vo;

namespace BeastBreaker.Effects
{
    public class StepEffect : MonoBehaviour
    {
        public SpriteRenderer stepSprite;

        void Start()
        {
            StartCoroutine(DieCo());
        }

        IEnumerator DieCo()
        {
            const float fadeTime = 0.75f;
            
            float t = 0;

            var scale = stepSprite.transform.localScale;
            while (t < fadeTime)
            {
                t += Time.deltaTime;
                // Clamped because the last frame can push t past fadeTime; at t = 0.375, p = 0.5,
                // so SmoothIn gets 0.5 and the result is scaled by 0.3.
                float p = Mathf.Clamp01(t / fadeTime);
                stepSprite.color = stepSprite.color.HardAlpha(VoHelp.SmoothIn(1 - p) * 0.3f);
                yield return null;
            }
            
            Destroy(gameObject);
        }
    }
}
