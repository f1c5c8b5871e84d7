/*
 * Shows one beast condition's buildup as a bar and text, switching between a normal, an active and
 * a fading look. SetBeast wires the view to the beast's condition events and the buildup resource,
 * and must come before ClearBeast, which removes the same handlers. Buildup changes show, animate
 * or hide the panel. Gaining the matching condition makes the view active and plays the alert, and
 * a nearly spent duration switches it to fading. Bar animation and delayed hiding share one id
 * counter, so the most recently started coroutine wins.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Resources;
using UnityEngine;
using UnityEngine.UI;
using Vo;

namespace BeastBreaker.Beasts
{
    public class BeastConditionView : MonoBehaviour
    {
        /// <summary>
        /// Only conditions of this type affect the view.
        /// </summary>
        public BeastConditionType conditionType;

        [Header("Animation")]
        public float barAnimTime = 0.2f;
        
        [Header("Colors")]
        public Color normalBar = Color.black;
        public Color normalText = Color.white;
        public Color activeBar = Color.white;
        public Color activeText = Color.black;
        
        [Header("Strings")]
        public string normalString = "Anger";
        public string activeString = "Angry";
        public string fadingString = "Fading";

        [Header("Pointers")]
        public TMPro.TMP_Text textField;
        public TMPro.TMP_Text subtextField;
        public Image icon;
        public Image bar;
        public Image glow;
        public BeastConditionAlertView alertView;

        public RectTransform percentBar;

        public Animator animator { get; private set; }
        public Beast beast { get; private set; }
        public Resource conditionBuildup { get; private set; }

        public State state { get; private set; }

        private int animId;

        public enum State
        {
            Normal = 0,
            Active = 1,
            Fading = 2,
        }

        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        public void SetBeast(Beast beast)
        {
            this.beast = beast;
            // The buildup resource is fetched once here, and its change events drive the bar.
            this.conditionBuildup = beast.GetConditionBuildup(conditionType);
            
            beast.onGainCondition += OnBeastGainCondition;
            beast.onLoseCondition += OnBeastLoseCondition;
            conditionBuildup.onChangeAmount += OnChangeAmount;
            percent = 0f;
            state = State.Normal;

            UpdateText();
            // Starts hidden; the first rise from zero buildup shows it.
            gameObject.SetActive(false);
        }
        
        public void ClearBeast()
        {
            beast.onGainCondition -= OnBeastGainCondition;
            beast.onLoseCondition -= OnBeastLoseCondition;
            conditionBuildup.onChangeAmount -= OnChangeAmount;
            this.beast = null;
            this.conditionBuildup = null;
        }

        void OnChangeAmount(ResourceChangeRecord record)
        {
            // Zero buildup hides the panel after a short delay. A later change that starts the bar
            // animation bumps the id counter and cancels that hide.
            if (record.resultAmount == 0)
            {
                //disable
                StartCoroutine(HideCo());
                animator.SetTrigger("Hide");
            }
            else
            {
                // Only a step up from exactly zero reactivates the object and plays the show
                // trigger.
                if (record.startAmount == 0 && record.resultAmount > 0)
                {
                    //enable
                    gameObject.SetActive(true);
                    animator.SetTrigger("ShowNormal");
                }
                
                var percentEnd = record.resource.percent;
                // Animates from the bar's current fill, so a change arriving mid-animation
                // continues from where the bar is.
                StartCoroutine(AnimateBarCo(percent, percentEnd));
                UpdateText();
            }
        }
        
        async Task OnBeastGainCondition(BeastCondition condition)
        {
            if (condition.conditionType != conditionType) return;

            // Subscribed here and removed in OnBeastLoseCondition, so each gained condition's
            // duration is watched until it is lost.
            condition.duration.onChangeAmount += OnDurationChange;
            
            //set the state
            state = State.Active;
            UpdateText();

            //play anim
            await alertView.ShowAlert();
        }
        
        void OnBeastLoseCondition(BeastCondition condition) {
            if (condition.conditionType != conditionType) return;
            
            // The state returns to Normal without calling UpdateText, so colours and text keep the
            // active look until the next buildup change refreshes them.
            condition.duration.onChangeAmount -= OnDurationChange;
            
            //stop glowing
            state = State.Normal;
        }

        void OnDurationChange(ResourceChangeRecord record)
        {
            // Fading begins once the remaining duration falls below 2, for example when it drops
            // from 2 to 1.
            if (record.resultAmount < 2)
            {
                state = State.Fading;
                UpdateText();
            }
        }

        void UpdateText()
        {
            switch (state)
            {
                case State.Normal:
                    icon.color = normalText;
                    textField.color = normalText;
                    subtextField.color = normalText;
                    bar.color = normalBar;
                    // Shows buildup as amount over max, such as 3/5.
                    textField.text = $"{conditionBuildup.amount}/{conditionBuildup.max}";
                    subtextField.gameObject.SetActive(true);
                    subtextField.text = normalString;
                    break;
                case State.Active:
                    icon.color = activeText;
                    textField.color = activeText;
                    subtextField.color = activeText;
                    bar.color = activeBar;
                    // Glow colour and its trigger are set only in the active state.
                    glow.color = activeBar;
                    textField.text = activeString;
                    subtextField.gameObject.SetActive(false);
                    animator.SetTrigger("ShowGlow");
                    break;
                case State.Fading:
                    icon.color = activeText;
                    textField.color = activeText;
                    subtextField.color = activeText;
                    bar.color = activeBar;
                    textField.text = activeString;
                    subtextField.gameObject.SetActive(true);
                    subtextField.text = $"({fadingString})";
                    animator.SetTrigger("ShowNormal");
                    break;
            }
        }

        public float percent
        {
            // The fill is stored as the bar's anchorMax.x, so the setter clamps into 0..1 and
            // keeps the y anchor.
            get => percentBar.anchorMax.x;
            set => percentBar.anchorMax = new Vector2(Mathf.Clamp01(value), percentBar.anchorMax.y);
        }
        
        IEnumerator AnimateBarCo(float startPercent, float endPercent)
        {
            animId++;
            var id = animId;

            var t = 0f;
            while (t < barAnimTime)
            {
                t += Time.deltaTime;
                // The time fraction is clamped before easing, and the percent setter clamps
                // whatever the eased interpolation yields.
                var percent = Mathf.Clamp01(t / barAnimTime).SmoothOutElastic();
                this.percent = startPercent.FreeLerp(endPercent, percent);
                
                yield return null;
                
                if (id != animId) yield break;
            }
        }

        IEnumerator HideCo()
        {
            animId++;
            var id = animId;
            // A bar animation or another hide started during this wait changes the id and cancels
            // the deactivation.
            yield return new WaitForSeconds(0.2f);
            
            if (id != animId) yield break;
            
            gameObject.SetActive(false);
        }
    }
}
