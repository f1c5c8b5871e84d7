/*
 * Runs one boss creature's turn cycle as a Unity component: its brain plans the turn, and the
 * setup and resolve animations each pause until an animation event reports that the wanted point
 * was reached. Each phase method writes `state`, awaits its matching pre and post callbacks so
 * listeners can do async work, and sets `waitingForSignal`. The animation-event handlers clear
 * `waitingForSignal`, which `WaitUntilCurrentAnimationIsFinished` polls every frame. Between turns
 * it regrows popped scales and cores and tracks condition buildups, which add a condition
 * component once full. `stats` must be assigned after `Awake` and before `Setup`, and `Setup` must
 * run before any condition property is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BeastBreaker.Arenas;
using BeastBreaker.Beasts.Appearance;
using BeastBreaker.Beasts.Brains;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Battle.TileModifiers;
using BeastBreaker.Data;
using BeastBreaker.Records;
using BeastBreaker.Resources;
using UnityAsync;
using UnityEngine;
using UnityEngine.Events;
using Vo;
using Debug = UnityEngine.Debug;

namespace BeastBreaker.Beasts
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(BeastAppearance))]
    [RequireComponent(typeof(TileAdjacencyMatrix))]
    public class Beast : VoBehaviour
    {
        /// <summary>
        /// Says which animation event the beast is paused for. `None` means no wait is pending, so
        /// `hasFinishedCurrentAnimation` is true.
        /// </summary>
        private enum AnimationSignal
        {
            None,
            Setup,
            Resolve,
            Stun
        }

        /// <summary>
        /// Each phase method writes this value when it starts. Only setup and triggered animations
        /// set it back to `Idle`.
        /// </summary>
        public enum State
        {
            None,
            RegrowingParts,
            StartingTurn,
            SettingUp,
            Idle,
            Resolving,
            EndingTurn
        }

        #region  Event Callbacks

        /// <summary>
        /// Each phase method awaits these callbacks in order, so a slow subscriber delays the rest
        /// of the phase.
        /// </summary>
        public AsyncCallback onPreRegrowParts = new();
        public AsyncCallback onPostRegrowParts = new();

        public AsyncCallback onStartTurn = new();

        public AsyncCallback onPreSetup = new();
        public AsyncCallback onPostSetup = new();
        public AsyncCallback onPreResolve = new();
        public AsyncCallback onPostResolve = new();

        public AsyncCallback onEndTurn = new();

        public AsyncCallback onPlanTurn = new();

        /// <summary>
        /// Raised only when a buildup reaches its max and the matching condition component is newly
        /// added.
        /// </summary>
        public AsyncCallback<BeastCondition> onGainCondition = new();
        public AsyncCallback<BeastCondition> onLoseCondition = new();

        /// <summary>
        /// Raised after the destroyed gold scale has been un-golded and `goldScale` cleared.
        /// </summary>
        public AsyncCallback<BeastScale> onGoldScaleDestroyed = new();

        public AsyncCallback<string> onCustomEvent = new();

        public AsyncCallback<BeastDeathRecord> onDie = new();
        public AsyncCallback<BeastCore> onCoreDie = new();

        /// <summary>
        /// These fire per modifier type, not per modifier: on the first of a type being added and
        /// on the last being removed.
        /// </summary>
        public AsyncCallback<Type> onTileModifierTypeAdded = new();
        public AsyncCallback<Type> onTileModifierTypeRemoved = new();

        #endregion

        #region Stats

        [Header("Stats")]
        public string displayName = "Beast";

        /// <summary>
        /// Per-level growth is floored and added to the base in `GenerateBaseStats`.
        /// </summary>
        public int baseStr = 3;
        public float strPerLevel = 0.25f;

        public int baseDef = 10;
        public float defPerLevel = 0.25f;

        public int baseAgg = 5;
        /// <summary>
        /// This is negative, so aggression falls with level. Flooring rounds toward more negative
        /// values: at level 5, floor(-0.5) is -1, giving 4.
        /// </summary>
        public float aggPerLevel = -0.1f;

        public int thornDamage = 1;

        #endregion

        #region Required References

        public Animator animator { get; private set; }

        public BeastBrain brain { get; private set; }

        [RequireReference]
        public BeastElement element;

        /// <summary>
        /// The beast counts as alive while any vital is alive. `Setup` hooks each vital's death.
        /// </summary>
        [RequireReference]
        public List<Entity> vitals;

        #endregion

        #region Components

        public TileAdjacencyMatrix tileAdjacencyMatrix { get; private set; }

        public AvatarSpawnPoints avatarSpawnPoints { get; private set; }

        #endregion

        #region Stats

        public BeastStats stats { get; set; }

        /// <summary>
        ///     The current state of the Beast's turn cycle. This marks when it is safe to call gameplay function within the
        ///     Beast.
        ///     For example, you should not call <see cref="StartTurn" /> is state isn't <see cref="State.None" />.
        /// </summary>
        public State state { get; private set; }

        /// <summary>
        /// Holds destroyed scales still waiting to regrow. `RegrowParts` removes a scale when it
        /// grows back.
        /// </summary>
        public HashSet<BeastScale> poppedScales { get; private set; }

        /// <summary>
        /// This class only removes from this set. `ChooseGoldScale` picks the gold scale from it,
        /// minus the popped ones.
        /// </summary>
        public HashSet<BeastScale> allScales { get; private set; }

        public BeastScale goldScale { get; private set; }

        public HashSet<BeastCore> destroyedCores { get; private set; }

        private AnimationSignal waitingForSignal = AnimationSignal.None;

        #endregion

        #region Attributes

        [Header("Arena")]
        public float arenaSize = 5000f;

        public bool showArenaOutline = true;

        #endregion

        #region Conditions

        /// <summary>
        /// Filled only in `Setup`, with one entry per condition type. The `is*` properties below
        /// index it directly, so reading them before `Setup` throws `KeyNotFoundException`.
        /// </summary>
        private Dictionary<BeastConditionType, Resource> conditionBuildups;

        public bool isAlive => vitals.Any(v => v.isAlive);

        public bool isAngry => conditionBuildups[BeastConditionType.Anger].isAtMax;

        public bool isScarred => conditionBuildups[BeastConditionType.Scar].isAtMax;

        public bool isSlowed => conditionBuildups[BeastConditionType.Slow].isAtMax;

        public bool isStunned => conditionBuildups[BeastConditionType.Stun].isAtMax;

        public bool isWeakened => conditionBuildups[BeastConditionType.Weakness].isAtMax;

        /// <summary>
        /// True while slowed and the slow component is either absent or not yet fading, so it marks
        /// the turn the condition took effect.
        /// </summary>
        public bool isFirstSlowTurn => isSlowed && !IsConditionFading(BeastConditionType.Slow);

        public bool isFirstStunTurn => isStunned && !IsConditionFading(BeastConditionType.Stun);

        #endregion

        #region Attack Triggers

        private Dictionary<string, BeastAttack> attacks;

        private bool hasFinishedCurrentAnimation => waitingForSignal == AnimationSignal.None;

        #endregion

        #region Tile Modifiers

        /// <summary>
        /// Keyed by each modifier's exact runtime type. A subclass gets its own list, separate from
        /// its base type.
        /// </summary>
        private Dictionary<Type, List<TileModifier>> tileModifiers;

        #endregion

        #region Monobehaviour

        /// <summary>
        /// Caches sibling components and builds empty collections. `stats` is not set here, so
        /// `Setup` has to wait until it is assigned.
        /// </summary>
        private void Awake()
        {
            animator = GetComponent<Animator>();
            brain = GetComponent<BeastBrain>();
            tileAdjacencyMatrix = GetComponent<TileAdjacencyMatrix>();
            avatarSpawnPoints = GetComponent<AvatarSpawnPoints>();

            poppedScales = new HashSet<BeastScale>();
            allScales = new HashSet<BeastScale>();
            destroyedCores = new HashSet<BeastCore>();

            conditionBuildups = new Dictionary<BeastConditionType, Resource>();

            tileModifiers = new Dictionary<Type, List<TileModifier>>();


            // Includes inactive children and keys each attack by its GameObject name. Two attacks
            // with the same name make `ToDictionary` throw.
            attacks = transform.GetComponentsInChildren<BeastAttack>(true)
                .ToDictionary(x => x.name, x => x);

            if (brain == null)
            {
                Debug.LogError($"Beast '{name}' has no brain!", this);
            }

            brain.Setup();
        }

        /// <summary>
        /// Builds one buildup resource per condition type, with its capacity taken from the level.
        /// It then sets up every child breakable and subscribes to vital deaths. Running it twice
        /// would throw on the duplicate dictionary keys.
        /// </summary>
        public void Setup()
        {
            foreach (BeastConditionType condition in Enum.GetValues(typeof(BeastConditionType)))
            {
                int capacity = stats.level;

                // An increase modifier for this condition multiplies capacity by 1.3. A decrease
                // applies only when there is no increase, so the increase wins when both exist. At
                // level 10 that gives 13, or 7 with only a decrease.
                BeastModifier conditionCapacityIncrease = stats.modifiers.FirstOrDefault(x =>
                    x.type == BeastModifier.Type.ConditionCapacityIncrease &&
                    x.conditionType == condition);

                if (conditionCapacityIncrease != null)
                {
                    capacity = Mathf.RoundToInt(capacity * 1.3f);
                }

                BeastModifier conditionCapacityDecrease = stats.modifiers.FirstOrDefault(x =>
                    x.type == BeastModifier.Type.ConditionCapacityDecrease &&
                    x.conditionType == condition);

                if (conditionCapacityIncrease == null && conditionCapacityDecrease != null)
                {
                    capacity = Mathf.RoundToInt(capacity * 0.7f);
                }

                conditionBuildups.Add(condition, new Resource(0, capacity));
            }

            foreach (BeastBreakable breakable in GetComponentsInChildren<BeastBreakable>())
            {
                breakable.Setup();
            }

            foreach (Entity vital in vitals)
            {
                vital.onDie += OnVitalDie;
            }
        }

        /// <summary>
        /// Example at level 8: strength 3+floor(2)=5, defense 10+floor(2)=12, aggression
        /// 5+floor(-0.8)=4. The returned stats are not assigned to `stats` here.
        /// </summary>
        public BeastStats GenerateBaseStats(int level)
        {
            int strength = baseStr + (int)Mathf.Floor(strPerLevel * level);
            int defense = baseDef + (int)Mathf.Floor(defPerLevel * level);
            int aggression = baseAgg + (int)Mathf.Floor(aggPerLevel * level);

            var stats = new BeastStats(level, strength, defense, aggression);

            return stats;
        }

        #endregion

        #region Game Loop

        /// <summary>
        /// A slowed or stunned beast skips planning altogether. Otherwise the brain plans first and
        /// `onPlanTurn` listeners run after it.
        /// </summary>
        public async Task PlanTurn()
        {
            if (!isAlive)
            {
                Debug.LogError("Trying to choose animation, but beast is dead.");
            }

            if (isSlowed || isStunned)
            {
                return;
            }

            await brain.PlanTurn();
            await onPlanTurn.Invoke();
        }

        /// <summary>
        /// Skipped whenever the beast is slowed or stunned. `waitingForSignal` is set before the
        /// brain starts the animation, so the setup event it fires is accepted. Speed 1 resumes an
        /// animator frozen by an earlier signal.
        /// </summary>
        public async Task PlaySetupAnimation()
        {
            if (isSlowed || isStunned)
            {
                return;
            }

            state = State.SettingUp;

            await onPreSetup.Invoke();

            GameManager.Log($"{name}: Waiting for Setup Signal", LogFilter.Animation, this);

            waitingForSignal = AnimationSignal.Setup;
            animator.speed = 1;

            await brain.SetupTurn();

            await WaitUntilCurrentAnimationIsFinished();

            // The gold scale is re-picked only once the setup animation has reached its pause
            // point.
            ChooseGoldScale();

            state = State.Idle;

            await onPostSetup.Invoke();
        }

        /// <summary>
        /// Unlike setup, this is skipped only while slow or stun has not yet started fading. Once
        /// the condition fades, the frozen animation resumes and resolves. `state` stays
        /// `Resolving` until another phase changes it.
        /// </summary>
        public async Task PlayResolveAnimation()
        {
            if (isFirstSlowTurn || isFirstStunTurn)
            {
                return;
            }

            state = State.Resolving;

            await onPreResolve.Invoke();

            GameManager.Log($"{name}: Waiting for Resolve Signal", LogFilter.Animation, this);

            // Attack events are accepted only while this value is `Resolve`, so it has to be set
            // before `brain.ResolveTurn` plays the resolve section.
            waitingForSignal = AnimationSignal.Resolve;
            animator.speed = 1;

            await brain.ResolveTurn();

            await WaitUntilCurrentAnimationIsFinished();

            await onPostResolve.Invoke();
        }

        /// <summary>
        /// Waits for a setup signal from an animation started elsewhere. It does not call the brain
        /// or raise the setup callbacks.
        /// </summary>
        public async Task PlayTriggeredAnimation()
        {
            state = State.SettingUp;

            GameManager.Log($"{name}: Waiting for Setup Signal", LogFilter.Animation, this);

            waitingForSignal = AnimationSignal.Setup;
            animator.speed = 1;

            await WaitUntilCurrentAnimationIsFinished();

            state = State.Idle;
        }

        /// <summary>
        /// Unsubscribes from the vitals first, so later vital deaths cannot call `Die` again.
        /// </summary>
        public async Task Die(Entity attacker)
        {
            foreach (Entity vital in vitals)
            {
                vital.onDie -= OnVitalDie;
            }

            await onDie.Invoke(new BeastDeathRecord(attacker, this));
        }

        #endregion

        #region Conditions

        /// <summary>
        /// Adds buildup and, when it reaches max, attaches the condition component if it is not
        /// already there, then applies that condition's instant effect. More buildup while the
        /// component exists only changes the resource. An unmapped condition type is ignored.
        /// </summary>
        public async Task AddConditionBuildup(BeastConditionType conditionType, int amount)
        {
            if (conditionBuildups.TryGetValue(conditionType, out Resource buildup))
            {
                await buildup.Gain(amount);

                Type conditionComponentType = GetConditionComponentType(conditionType);
                if (buildup.isAtMax && GetComponent(conditionComponentType) == null)
                {
                    var condition = gameObject.AddComponent(conditionComponentType) as BeastCondition;

                    await onGainCondition?.Invoke(condition);

                    await condition.ApplyInstantEffect();
                }
            }
        }

        /// <summary>
        /// Empties the buildup and raises `onLoseCondition` if the component is present. The
        /// component itself is not removed here.
        /// </summary>
        public async Task ResetConditionBuildup(BeastConditionType conditionType)
        {
            if (conditionBuildups.TryGetValue(conditionType, out Resource buildup))
            {
                buildup.LoseAll();
            }

            var condition = gameObject.GetComponent(GetConditionComponentType(conditionType)) as BeastCondition;

            if (condition != null)
            {
                await onLoseCondition?.Invoke(condition);
            }
        }

        /// <summary>
        /// Maps each condition type to its component class. It returns null for any value not
        /// listed.
        /// </summary>
        public Type GetConditionComponentType(BeastConditionType conditionType)
        {
            switch (conditionType)
            {
                case BeastConditionType.Anger:
                    return typeof(AngerCondition);
                case BeastConditionType.Scar:
                    return typeof(ScarCondition);
                case BeastConditionType.Slow:
                    return typeof(SlowCondition);
                case BeastConditionType.Stun:
                    return typeof(StunCondition);
                case BeastConditionType.Weakness:
                    return typeof(WeakCondition);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the live resource, not a copy, or null if `Setup` has not created one for this
        /// type.
        /// </summary>
        public Resource GetConditionBuildup(BeastConditionType conditionType)
        {
            if (conditionBuildups.TryGetValue(conditionType, out Resource buildup))
            {
                return buildup;
            }

            return null;
        }

        /// <summary>
        /// A missing component counts as not fading.
        /// </summary>
        public bool IsConditionFading(BeastConditionType conditionType)
        {
            var condition = gameObject.GetComponent(GetConditionComponentType(conditionType)) as BeastCondition;
            return condition != null && condition.isFading;
        }

        #endregion

        #region Parts

        public void RemoveScale(BeastScale scale)
        {
            poppedScales.Remove(scale);
            allScales.Remove(scale);
        }

        /// <summary>
        /// `onCoreDie` is invoked without being awaited, so listeners finish after this method
        /// returns.
        /// </summary>
        public void OnCoreDie(BeastCore core, DeathRecord record)
        {
            destroyedCores.Add(core);
            onCoreDie?.Invoke(core);
        }

        /// <summary>
        /// The core leaves `destroyedCores` only if `TryRegrow` reports that it will regrow.
        /// </summary>
        public async Task OnCoreRegenerate(BeastCore core)
        {
            bool willRegrow = await core.TryRegrow();
            if (willRegrow)
            {
                destroyedCores.Remove(core);
                core.OnRegenerate();
            }
        }

        /// <summary>
        /// Destroying the current gold scale clears it right away. A new one is chosen only at the
        /// next setup.
        /// </summary>
        public async Task OnScaleDestroyed(BeastScale scale)
        {
            poppedScales.Add(scale);
            if (scale == goldScale)
            {
                goldScale.UnmakeGold();
                goldScale = null;
                await onGoldScaleDestroyed.Invoke(scale);
            }
        }

        /// <summary>
        ///     Regrows all parts of the Beast. Uses it's stats to decide etc.
        /// </summary>
        public virtual async Task RegrowParts()
        {
            state = State.RegrowingParts;

            await onPreRegrowParts.Invoke();

            if (!isScarred)
            {
                for (int i = 0; i < stats.defense; i++)
                {
                    if (poppedScales.Count == 0)
                    {
                        break;
                    }

                    BeastScale scale = poppedScales.PickRandom();
                    bool willRegrow = await scale.TryRegrow();
                    if (willRegrow)
                    {
                        scale.entity.Resurrect(0);

                        poppedScales.Remove(scale);

                        // A short delay after each regrown scale staggers the regrowth visually.
                        await Await.Seconds(0.1f).ConfigureAwait(this);
                    }
                }
            }

            await onPostRegrowParts.Invoke();

            await Await.Seconds(0.05f).ConfigureAwait(this);
        }

        /// <summary>
        /// Only the death that leaves no vital alive kills the beast, and that vital's attacker is
        /// recorded as the killer.
        /// </summary>
        private async Task OnVitalDie(DeathRecord deathRecord)
        {
            if (!isAlive)
            {
                await Die(deathRecord.attackingEntity);
            }
        }

        #endregion

        #region Tile Modifiers

        /// <summary>
        /// The type-added event fires before the modifier is inserted, while the list is still
        /// empty.
        /// </summary>
        public void OnTileModifierAdded(TileModifier modifier)
        {
            List<TileModifier> modifierList = GetTileModifiers(modifier.GetType());

            if (modifierList.Count == 0)
            {
                onTileModifierTypeAdded?.Invoke(modifier.GetType());
            }

            modifierList.Add(modifier);
        }

        /// <summary>
        /// The type-removed event fires only once the last modifier of that exact type is gone.
        /// </summary>
        public void OnTileModifierRemoved(TileModifier modifier)
        {
            List<TileModifier> modifierList = GetTileModifiers(modifier.GetType());

            modifierList.Remove(modifier);

            if (modifierList.Count == 0)
            {
                onTileModifierTypeRemoved?.Invoke(modifier.GetType());
            }
        }

        public List<TileModifier> GetTileModifiers<T>() where T : TileModifier
        {
            return GetTileModifiers(typeof(T));
        }

        /// <summary>
        /// On a miss it creates and stores an empty list, so callers always get the live list kept
        /// in `tileModifiers`.
        /// </summary>
        public List<TileModifier> GetTileModifiers(Type type)
        {
            if (tileModifiers.TryGetValue(type, out List<TileModifier> modifierList))
            {
                return modifierList;
            }

            modifierList = new List<TileModifier>();
            tileModifiers.Add(type, modifierList);
            return modifierList;
        }

        #endregion

        #region Attacks

        /// <summary>
        /// Looks up by GameObject name and returns null when the name is unknown.
        /// </summary>
        public BeastAttack GetAttack(string name)
        {
            if (!attacks.TryGetValue(name, out BeastAttack val)) return null;
            return val;
        }

        public IEnumerable<BeastAttack> GetAllAttacks()
        {
            return attacks.Values;
        }

        #endregion

        /// <summary>
        /// Any previous gold scale is un-golded first, even if no new one can be chosen. The
        /// candidates are every scale not currently popped.
        /// </summary>
        private void ChooseGoldScale()
        {
            if (goldScale != null)
            {
                goldScale.UnmakeGold();
                goldScale = null;
            }

            if (allScales.Count > 0)
            {
                var validScales = new HashSet<BeastScale>(allScales);
                validScales.ExceptWith(poppedScales);

                if (validScales.Count > 0)
                {
                    goldScale = validScales.PickRandom();
                    goldScale.MakeGold();
                }
            }
        }


        /// <summary>
        /// Plays the stunned trigger and waits for `Signal_StunnedSetup` to freeze it.
        /// </summary>
        public async Task OnStunned()
        {
            animator.speed = 1f;
            animator.SetTrigger("Stunned");

            GameManager.Log($"{name}: Waiting for Stunned Signal", LogFilter.Animation, this);

            waitingForSignal = AnimationSignal.Stun;
            await WaitUntilCurrentAnimationIsFinished();
        }

        #region Wait For Frame Extra

        /// <summary>
        /// Polls once per frame on this object's context until a signal handler resets
        /// `waitingForSignal` to `None`.
        /// </summary>
        public async Task WaitUntilCurrentAnimationIsFinished()
        {
            await Await.Until(() => hasFinishedCurrentAnimation).ConfigureAwait(this);
        }

        #endregion

        #region Start Turn

        public async Task StartTurn()
        {
            state = State.StartingTurn;

            await onStartTurn.Invoke();
        }

        #endregion

        #region EndTurn

        public async Task EndTurn()
        {
            state = State.EndingTurn;

            await onEndTurn.Invoke();
        }

        #endregion

        #region Custom Event

        public async Task CustomEvent(string eventName)
        {
            await onCustomEvent.Invoke(eventName);
        }

        #endregion

        #region Signals

        /// <summary>
        /// Called by an animation event. When not waiting at all it only warns and still pauses; a
        /// wait for a different signal makes it return early. The animator is frozen and pinned
        /// just past the event: normalized time is event time divided by state length plus a small
        /// offset, e.g. 0.6 s into 1.5 s gives 0.4001, so the event does not fire again. Clearing
        /// the wait two frames later lets the frozen pose apply before waiting code resumes.
        /// </summary>
        private async void Signal_TurnSetUp(AnimationEvent animationEvent)
        {
            if (waitingForSignal == AnimationSignal.None)
            {
                Debug.LogWarning($"{name}: Recieved Setup Signal but we were not waiting for it.");
            }
            else if (waitingForSignal != AnimationSignal.Setup)
            {
                return;
            }

            GameManager.Log($"{name}: Received Beast Turn Set Up Signal", LogFilter.Animation, this);

            animator.speed = 0f;
            animator.Play(0, -1, (animationEvent.time / animationEvent.animatorStateInfo.length) + 0.0001f);

            await Await.Frames(2);

            waitingForSignal = AnimationSignal.None;
        }

        /// <summary>
        /// Only freezes the animator and does not reposition it, so a later speed of 1 continues
        /// from here.
        /// </summary>
        private async void Signal_TurnResolved()
        {
            if (waitingForSignal == AnimationSignal.None)
            {
                Debug.LogWarning($"{name}: Recieved Resolved Signal but we were not waiting for it.");
            }
            else if (waitingForSignal != AnimationSignal.Resolve)
            {
                return;
            }

            GameManager.Log($"{name}: Received Beast Turn Resolved Signal", LogFilter.Animation, this);

            animator.speed = 0;
            waitingForSignal = AnimationSignal.None;
        }

        /// <summary>
        /// Same freeze and reposition as the setup signal, but accepted only for the stun wait or
        /// when nothing is awaited.
        /// </summary>
        private async void Signal_StunnedSetup(AnimationEvent animationEvent)
        {
            if (waitingForSignal == AnimationSignal.None)
            {
                Debug.LogWarning($"{name}: Recieved Stunned Signal but we were not waiting for it.");
            }
            else if (waitingForSignal != AnimationSignal.Stun)
            {
                return;
            }

            GameManager.Log($"{name}: Received Beast Stunned Signal", LogFilter.Animation, this);

            animator.speed = 0f;
            animator.Play(0, -1, (animationEvent.time / animationEvent.animatorStateInfo.length) + 0.0001f);

            await Await.Frames(2);

            waitingForSignal = AnimationSignal.None;
        }

        /// <summary>
        /// Raised by animation events and ignored except during the resolve phase. An attack name
        /// with no matching child attack is logged and skipped.
        /// </summary>
        private async void Signal_TriggerAttack(string attackName)
        {
            // Only trigger attacks during battle, not during start/end turn
            if (waitingForSignal != AnimationSignal.Resolve)
            {
                return;
            }

            GameManager.Log($"{name}: Received Beast Trigger Attack Signal", LogFilter.Animation, this);

            BeastAttack attack = GetAttack(attackName);
            if (attack == null)
            {
                Debug.LogError($"Cannot trigger attack \"{attackName}\" because it does not exist!");
                return;
            }

            await attack.TriggerAttack();
        }

        /// <summary>
        /// Forwards the event to `onCustomEvent` subscribers. Exceptions derived from
        /// `SystemException` are logged instead of being thrown out of the handler.
        /// </summary>
        private async void Signal_CustomEvent(string eventName)
        {
            GameManager.Log($"{name}: Received Beast Custom Event Signal", LogFilter.Animation, this);

            try
            {
                await CustomEvent(eventName).ConfigureAwait(this);
            }
            catch (SystemException e)
            {
                Debug.LogError(e);
            }
        }

        #endregion

        #region Debug

        /// <summary>
        /// Draws the arena bounds in edit mode only, as a rectangle centered on the beast's local
        /// origin.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (Application.isPlaying)
            {
                return;
            }

            if (showArenaOutline)
            {
                Vector2 dimensions = Arena.GetArenaDimensions(arenaSize);

                float x1 = -dimensions.x / 2f;
                float x2 = dimensions.x / 2f;

                float y1 = dimensions.y / 2f;
                float y2 = -dimensions.y / 2f;

                Gizmos.color = Color.white;
                Gizmos.DrawLine(new Vector2(x1, y2), new Vector2(x2, y2));
                Gizmos.DrawLine(new Vector2(x2, y2), new Vector2(x2, y1));
                Gizmos.DrawLine(new Vector2(x2, y1), new Vector2(x1, y1));
                Gizmos.DrawLine(new Vector2(x1, y1), new Vector2(x1, y2));
            }
        }

        #endregion
    }
}
