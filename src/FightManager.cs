/*
 * Runs one fight between a player avatar and a beast inside the arena, from setup to the end
 * scene. StartFight wires the beast's events, spawns and equips the avatar, aligns the arena and
 * camera, awaits onFightStart, and then starts RunFightLoop without awaiting it. The loop runs the
 * beast's start and planning, then the player's turn, then the beast's resolve and end, until
 * endCondition leaves NONE. EndFight sets endCondition; beast death and the flee countdown
 * reaching zero are what call it. OnFightEnded removes the handlers, awaits onFightEnd and, on a
 * player win, moves to the win scene with the tracked stats.
 */
using BeastBreaker.Arenas;
using BeastBreaker.Battle;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Data;
using BeastBreaker.Player;
using BeastBreaker.Player.Weapons;
using BeastBreaker.Resources;
using BeastBreaker.Shared;
using BeastBreaker.UI;
using System.Linq;
using System.Threading.Tasks;
using UnityAsync;
using UnityEngine;
using Vo;
using Avatar = BeastBreaker.Player.Avatar;

namespace BeastBreaker
{
    public class FightManager : VoSingleton<FightManager>
    {
        public Arena arena;
        public BattleStatTracker battleStatTracker;

        /// <summary>
        /// Incremented only after a round that did not end the fight.
        /// </summary>
        public int fullTurnCount { get; private set; }

        public Avatar avatar { get; private set; }
        public Beast beast { get; private set; }
        /// <summary>
        /// Countdown that starts at the beast's aggro; when it is pushed to zero, OnFlee may end
        /// the fight as a flee.
        /// </summary>
        public Resource flee { get; private set; }

        // Etc
        private SceneData sceneData;

        public EndCondition endCondition { get; private set; }
        /// <summary>
        /// The loop checks this at the top of each round and after the player's phase and the
        /// beast's phase, so EndFight never cuts a phase short.
        /// </summary>
        public bool isFightOver { get { return endCondition != EndCondition.NONE; } }

        #region Fight Events
        public AsyncCallback onFightStart = new AsyncCallback();
        public AsyncCallback<EndCondition> onFightEnd = new AsyncCallback<EndCondition>();
        public AsyncCallback onRoundStart = new AsyncCallback();
        public AsyncCallback onPlayerTurnStart = new AsyncCallback();
        public AsyncCallback onPlayerTurnEnd = new AsyncCallback();
        public AsyncCallback onRoundEnd = new AsyncCallback();
        #endregion

        /// <summary>
        /// Must run to completion before the loop starts, since the loop uses avatar, beast and
        /// flee.
        /// </summary>
        public async Task StartFight(SceneData sceneData, Avatar avatarPrefab, WeaponViewController weapon, Battle.Essences.Essence essencePrefab, ConsumableData[] consumables, Beast beast, BeastStats stats)
        {
            Log("Phase: BEGIN");

            // Cleared first, otherwise a leftover end condition from a previous fight would keep
            // the new loop from running.
            endCondition = EndCondition.NONE;

            this.flee = new Resource((int)stats.aggro, (int)stats.aggro, true);
            this.flee.onPushedZero += OnFlee;

            this.sceneData = sceneData;
            this.beast = beast;
            // Stats are assigned before Setup so the beast is set up with this fight's values.
            beast.stats = stats;
            // -- Initialize Beast
            beast.transform.SetParent(arena.transform);
            beast.transform.localPosition = Vector3.zero;
            beast.transform.localRotation = Quaternion.identity;
            // These three handlers are removed again in OnFightEnded.
            beast.onGoldScaleDestroyed += OnGoldScaleDestroyed;
            beast.onDie += OnBeastDie;
            beast.onCoreDie += OnBeastCoreDie;
            beast.Setup();

            // -- Initialize Avatar
            this.avatar = Instantiate(avatarPrefab);
            avatar.transform.position = beast.avatarSpawnPoints.GetRandom();
            avatar.JoinFight();
            
            // -- Equip Weapon
            await weapon.EquipTo(avatar);

            // -- Equip Consumables
            foreach (ConsumableData consumableData in consumables)
            {
                // Empty consumable slots are skipped.
                if (consumableData == null)
                {
                    continue;
                }

                // Each consumable is created with no parent and awaited before the next one, so
                // they are added in array order.
                var handle = consumableData.battlePrefab.InstantiateAsync(null);
                var consumable = (await handle.Task).GetComponent<Battle.Consumables.Consumable>();

                avatar.AddConsumable(consumable);
            }

            // -- Equip Essence
            if (essencePrefab != null)
            {
                var essence = Instantiate(essencePrefab);

                avatar.SetEssence(essence);
            }

            // -- Align arena and camera
            arena.SetArenaSize(beast.arenaSize);
            FightViewController.I.AlignCameraToArena();

            // Listeners finish before the first round begins.
            await onFightStart.Invoke();

            // Not awaited: StartFight returns as soon as the loop begins, and the loop's errors
            // are handled inside it.
            RunFightLoop();
        }

        public void EndFight(EndCondition endCondition)
        {
            this.endCondition = endCondition;
        }

        /// <summary>
        /// async void, so it runs on its own and nothing awaits it; its exceptions are caught per
        /// round instead.
        /// </summary>
        private async void RunFightLoop()
        {
            while (!isFightOver)
            {
                try
                {
                    await StartRound();

                    await StartBeastTurn();
                    await PlanBeastTurn();
                    await PlayBeastSetupAnimation();
                    await RegrowBeastParts();
                    
                    // Physics2D.autoSimulation is off (see GameManager), so transforms moved
                    // during beast setup and regrowth are pushed to physics by hand before the
                    // avatar acts.
                    Physics2D.SyncTransforms();

                    await StartPlayerTurn();

                    await ResolveAvatarTurn();

                    await EndPlayerTurn();

                    // Stops right after the player's phase, so a beast killed this turn never
                    // plays its attack.
                    if (isFightOver)
                    {
                        break;
                    }

                    await PlayBeastResolveAnimations();
                    await EndBeastTurn();

                    // Catches a flee triggered by the flee countdown in EndBeastTurn.
                    if (isFightOver)
                    {
                        break;
                    }

                    await EndRound();

                    fullTurnCount++;
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
            }

            await OnFightEnded();
        }

        #region Round Logic

        private async Task StartRound()
        {
            await onRoundStart.Invoke();
        }

        #endregion

        #region Beast Logic

        private async Task RegrowBeastParts()
        {
            await beast.RegrowParts();
        }

        private async Task StartBeastTurn()
        {
            await beast.StartTurn();
            // The beast acts first, then the other entities on its team.
            await Entity.StartTurnForTeam(EntityTeam.BEAST_1);
        }

        private async Task PlanBeastTurn()
        {
            Log("Phase: Plan Beast Turn");

            await beast.PlanTurn();
        }

        private async Task PlayBeastSetupAnimation()
        {
            Log($"Phase: Play Beast Setup Animation");

            await beast.PlaySetupAnimation();
        }

        #endregion

        #region Player Logic

        private async Task StartPlayerTurn()
        {
            await onPlayerTurnStart.Invoke();
            await avatar.LeaveOverlap();
        }

        private async Task ResolveAvatarTurn()
        {
            Log("Phase: Resolve Avatar Turn");

            // Player-team entities are started and ended around the avatar's own turn.
            await Entity.StartTurnForTeam(EntityTeam.PLAYERS);
            await avatar.ResolveTurn();
            await Entity.EndTurnForTeam(EntityTeam.PLAYERS);
        }

        private async Task EndPlayerTurn()
        {
            await onPlayerTurnEnd.Invoke();
        }

        #endregion

        // --

        #region End Phase

        private async Task PlayBeastResolveAnimations()
        {
            Log("Phase: Resolve Beast Attack");

            await beast.PlayResolveAnimation();
        }
        
        private async Task EndBeastTurn()
        {
            // The countdown only drops while the beast is not angry; with aggro 3, three calm
            // beast turns bring it to zero.
            if (!beast.isAngry)
            {
                await flee.Lose(1);
            }

            await beast.EndTurn();
            await Entity.EndTurnForTeam(EntityTeam.BEAST_1);
        }

        private async Task EndRound()
        {
            await onRoundEnd.Invoke();
        }

        #endregion

        // --

        #region End Phase
        private async Task OnFightEnded()
        {
            Log("Phase: END");
            flee.onPushedZero -= OnFlee;

            beast.onGoldScaleDestroyed -= OnGoldScaleDestroyed;
            beast.onDie -= OnBeastDie;
            beast.onCoreDie -= OnBeastCoreDie;

            // Listeners get the end condition before any scene change.
            await onFightEnd.Invoke(endCondition);

            // Only a player win changes the scene here.
            if (endCondition == EndCondition.PLAYER_WIN)
            {
                // Short pause before leaving, bound to this object.
                await Await.Seconds(1).ConfigureAwait(this);

                BattleData battleData = new BattleData
                {
                    stats = battleStatTracker.allStats.ToArray()
                };

                SceneTransitioner.I.TransitionToScene(SceneTransitioner.SceneID.WIN, sceneData, battleData);
            }
        }
        #endregion

        #region Events

        private async Task OnBeastCoreDie(BeastCore core)
        {
            // Destroying a core refills the flee countdown to the beast's full aggro.
            flee.SetAmount((int)beast.stats.aggro);
        }

        private async Task OnBeastDie(BeastDeathRecord deathRecord)
        {
            // player wins
            EndFight(EndCondition.PLAYER_WIN);
        }

        /// <summary>
        /// Reaching zero alone is not enough: the fight ends as a flee only while both of the
        /// beast's first-stun and first-slow flags are false.
        /// </summary>
        private void OnFlee(ResourceChangeRecord record)
        {
            Debug.Log($"{beast.isFirstStunTurn} / {beast.isFirstSlowTurn}");

            // oh no! he's running away...
            if (beast.isFirstStunTurn == false && beast.isFirstSlowTurn == false)
            {
                EndFight(EndCondition.BEAST_FLED);
            }
        }

        /// <summary>
        /// A destroyed gold scale gives the avatar one action and one ammo and shows a stamp at the
        /// scale.
        /// </summary>
        private void OnGoldScaleDestroyed(BeastScale scale)
        {
            avatar.actions.Gain(1);
            avatar.ammo.Gain(1);
            SingletonManager<VoStampManager>.I.Stamp("+1 Action!", Color.yellow, scale.transform.position, VisualSettings.I.genericStamp, null, null);
        }
        #endregion

        public void Log(string log)
        {
            GameManager.Log(log, LogFilter.Game);
        }
    }
}
