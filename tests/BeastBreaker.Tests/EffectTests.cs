using System;
using System.Collections.Generic;
using System.Linq;
using BeastBreaker.Battle.Essences;
using BeastBreaker.Battle.TileModifiers;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Data;
using BeastBreaker.Pickups;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.Ability.Effects;
using BeastBreaker.Player.Ability.Events;
using BeastBreaker.Player.StatusEffects;
using UnityEngine;
using Xunit;

namespace BeastBreaker.Tests
{
    public class EffectTests
    {
        [Fact]
        public void DamageEffectsHurtWhatTheAbilitiesHit()
        {
            var hammer = HammerRound();
            Assert.Equal(0, Hp(hammer, "Back Scale 4")); // 1, then shattered for 2
            Assert.Equal(2, Hp(hammer, "Back Scale 3")); // the shatter's last 1
            Assert.Equal(0, Hp(hammer, "Knee Spike")); // 1, then quaked for 1 + strength 2
            Assert.Equal(1, Hp(hammer, "Back Scale 6")); // 1, and 1 as a tile around the one hit
            Assert.Equal(2, Hp(hammer, "Back Scale 5")); // around Back Scale 6
            Assert.Equal(9, Hp(hammer, "Body Core")); // around Back Scale 6, then 1 + combo 1

            // Charge 50 makes Shadow Step affordable at the start of the fight.
            var dagger = Fire(Set(Fight(WeaponType.Dagger), "Charge", 50), -450, -15, 11, 0); // Shadow Step
            Assert.Equal(4, dagger.avatar.entity.health.amount);
            Assert.Equal(1, Hp(dagger, "Back Scale 4")); // half of 3, then 1

            var bow = Fire(Fight(WeaponType.Bow), -700, -15, 10, 0); // 4 steps to Back Scale 4
            Assert.Equal(1, Hp(bow, "Back Scale 4"));
        }

        [Fact]
        public void BlockPaysTheBloodPriceBeforeHealth()
        {
            // Block 2 and charge 50 are set before the fire, so the blood price can be taken from
            // block and the remaining 1 read back.
            var dagger = Set(Set(Fight(WeaponType.Dagger), "Charge", 50), "Block", 2);
            Fire(dagger, -1000, 800, 11, 90);

            Assert.Equal(5, dagger.avatar.entity.health.amount);
            Assert.Equal(1, dagger.avatar.entity.block.amount);
        }

        [Fact]
        public void DealtDamageEffectsAnswerOnlyDamageDealt()
        {
            var sword = Fire(Fight(WeaponType.Sword, "2"), -650, 0, 10, 0); // Slash at Snout Barrier
            Assert.Equal(0, sword.avatar.charge.amount);

            var hammer = Fire(Fight(WeaponType.Hammer, "2"), 560, 500, 10, 270); // Smash, combo 0, at Core Tail
            Assert.Equal(7, Hp(hammer, "Core Tail"));
            Assert.Equal(3, (int)hammer.beast.stats.defense);
        }

        [Fact]
        public void AnAoeHitGivesTheDealtDamageEffectsARecord()
        {
            // No example ability answers damage its AoE deals: Quake is given a charge gain on dealt damage here.
            var hammer = Fight(WeaponType.Hammer);
            // Index 1 is the second ability, Quake, which key 11 fires.
            var quake = hammer.avatar.weapon.playerAbilities[1];
            var onDealtDamage = new GameObject("OnDealtDamage").AddComponent<DealtDamageEvent>();
            onDealtDamage.gameObject.AddComponent<GainChargeEffect>().amount = 5;
            // The event is parented under Quake and initialized with it before StartListeners, so
            // it listens as part of that ability.
            onDealtDamage.transform.SetParent(quake.transform);
            onDealtDamage.Initialize(quake);
            onDealtDamage.StartListeners();

            Fire(hammer, -700, -320, 11, 0);

            Assert.Equal(1, Hp(hammer, "Knee Spike"));
            Assert.Equal(10, hammer.avatar.charge.amount);
        }

        [Fact]
        public void GainEffectsRaiseTheirResource()
        {
            var sword = Fire(Fight(WeaponType.Sword, "2"), 560, 500, 10, 270); // Slash at Core Tail
            Assert.Equal(2, sword.avatar.actions.amount);
            Assert.Equal(5, sword.avatar.charge.amount);
            // Shield Bash needs charge, so charge is set to 10 before the second fire.
            Fire(Set(sword, "Charge", 10), -650, 0, 11, 0); // Shield Bash at Snout Barrier
            Assert.Equal(1, sword.avatar.entity.block.amount);

            var book = Fire(Set(Spellbook(), "Health", 3), -1000, 800, 12, 90); // Mend
            Assert.Equal(4, book.avatar.entity.health.amount);

            var bow = Fight(WeaponType.Bow);
            var shots = Shots(bow);
            Fire(bow, -1300, -600, 10, 180);
            Assert.Equal(22, shots[0][0].speed.amount); // 16, and 1 more each step from the third of 8

            var hammer = HammerRound();
            Assert.Equal(12, hammer.fight.flee.amount);
            Assert.Equal(1, (int)hammer.beast.stats.defense);
        }

        [Fact]
        public void ProjectileAndAoeEffectsSteerAndSpawn()
        {
            var sword = Fire(Set(Fight(WeaponType.Sword, "2"), "Charge", 10), -650, 0, 11, 0); // Shield Bash
            Assert.True(sword.avatar.transform.position.x > -500); // stopped at Snout Barrier

            var dagger = Fire(Fight(WeaponType.Dagger), -700, -15, 10, 0); // Throw Dagger
            Assert.NotNull(Part(dagger, "Back Scale 4").GetComponentInChildren<DaggerPickup>());

            var bow = Fight(WeaponType.Bow);
            var shots = Shots(bow);
            Fire(bow, -1300, -600, 10, 180); // at the left wall
            Assert.True(shots[0][0].transform.position.x > 0);
            Fire(bow, -700, 300, 10, 0); // splits on Back Scale 2, a splinter hits Back Scale 3
            Assert.Equal(2, shots[1].Count(shot => shot.CompareTag("Splinter")));
            Assert.Equal(2, Hp(bow, "Back Scale 3"));

            var book = Fire(Spellbook(), -400, -15, 11, 180); // Blink bursts as it leaves
            Assert.Equal(2, Hp(book, "Back Scale 4"));
            Fire(book, 0, -950, 12, 90); // Trigon: Toe Scale lies between the bolts
            Assert.Equal(0, Hp(book, "Toe Scale"));

            Assert.Equal(12, HammerRound().fight.flee.amount);

            var volley = Fire(Fight(WeaponType.Bow), -400, -750, 11, 45); // hits Leg Core; the turn ends
            Assert.Equal(5, volley.avatar.entity.health.amount); // Back Kick, aimed at the avatar, was called off
        }

        [Fact]
        public void UtilityEffectsMarkTheAvatarAndTheBeast()
        {
            var sword = Fight(WeaponType.Sword);
            var feedback = new GameObject("Feedback").AddComponent<Feedback>();
            Fire(sword, -450, -15, 10, 0); // Slash at Back Scale 4
            Assert.NotNull(Part(sword, "Back Scale 4").GetComponentInChildren<AcidEssenceEffect>());
            Assert.NotNull(sword.avatar.GetComponentInChildren<RiposteStatus>());
            Assert.True(feedback.froze && feedback.shook && feedback.sparked);

            // Block starts at 1 here, so the first bash's gain can be read as a total of 1 only if
            // a hit also spends it.
            var shark = Set(Set(Fight(WeaponType.Sword, "2"), "Block", 1), "Charge", 50);
            Fire(shark, 200, 600, 11, 270); // Shield Bash at Dorsal Scale 2
            Assert.Equal(1, shark.avatar.entity.block.amount);
            Fire(shark, 560, 400, 11, 270); // Shield Bash at Core Tail
            Assert.Equal(2, shark.avatar.GetComponentInChildren<HardenedStatus>().value.amount);

            var book = Fire(Spellbook(), -1000, 800, 12, 90); // Mend
            Assert.Null(book.avatar.GetComponentInChildren<InvulnerableStatus>());
            Assert.Equal(2, book.avatar.GetComponentInChildren<VigorStatus>().value.amount);
            Fire(book, -1000, 800, 11, 90); // Blink
            Assert.Equal("Trigon", book.avatar.weapon.abilityViews[2].ability.displayName);

            Fire(Fight(WeaponType.Dagger), -700, -15, 10, 0); // Throw Dagger at Back Scale 4
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<ShardPickup>());

            var volley = Fire(Fight(WeaponType.Bow), -400, -750, 11, 45);
            Assert.NotEmpty(volley.beast.GetTileModifiers<CrackedModifier>());
            Assert.Equal(1, volley.beast.GetConditionBuildup(BeastConditionType.Slow).amount);
        }

        [Fact]
        public void ConditionsPickTheHitsAnEffectAnswers()
        {
            // Nine ammo covers the four shots fired here.
            var bow = Set(Fight(WeaponType.Bow), "Ammo", 9);
            var shots = Shots(bow);
            Fire(bow, -1300, -600, 10, 180); // the left wall
            Fire(bow, -700, -15, 10, 0); // Back Scale 4 at the first bounce
            Fire(bow, -300, 300, 10, 30); // Brow Barrier, then Back Scale 2 at the second bounce
            Fire(bow, -700, 300, 10, 0); // Back Scale 2, then a splinter on Back Scale 3
            Assert.Equal(new[] { 1, 3, 1, 3 }, shots.Select(shot => shot.Count));
            Assert.Equal(22, shots[0][0].speed.amount);
            Assert.True(shots[1][0].transform.position.x < -400);

            // The Bash at Dorsal Scale 2 ends with block 0 and no HardenedStatus, so neither the
            // block gain nor the status was granted.
            var sword = Fire(Set(Fight(WeaponType.Sword, "2"), "Charge", 10), 200, 400, 11, 270); // Bash, 1 block
            Assert.Equal(2, Hp(sword, "Dorsal Scale 2"));
            Assert.Equal(0, sword.avatar.entity.block.amount);
            Assert.True(sword.avatar.transform.position.y > 400);
            Assert.Null(sword.avatar.GetComponentInChildren<HardenedStatus>());

            var dagger = Fire(Fight(WeaponType.Dagger, "2"), 560, 500, 10, 270); // at Core Tail
            Assert.NotNull(Part(dagger, "Core Tail").GetComponentInChildren<DaggerPickup>());
        }

        private static Play Fight(WeaponType weapon, string beast = "0")
        {
            return Play.Fight(weapon, options => options.beast = beast);
        }

        // The spellbook at seed 17, whose first spread is Mend and Focus (Blink then shuffles in Trigon and Meteor).
        private static Play Spellbook()
        {
            return Play.Fight(WeaponType.Spellbook, options => options.seed = 17);
        }

        // Moves the avatar with the debug tool (after a select and cancel that refresh what is affordable), then fires.
        private static Play Fire(Play play, int x, int y, int key, int angle)
        {
            // Keys 10, 11 and 12 pick the first, second and third ability, and 14 ends the turn.
            // The angle is in degrees: 0 aims right, 90 up, 270 down.
            return play.Do("press 10", "press 3", "key BackQuote", "click Move Avatar", $"clickat {x} {y}",
                "click Move Avatar", "key BackQuote", $"press {key}", $"aim {angle}", "fire");
        }

        private static Play Set(Play play, string resource, int value)
        {
            // The helper ends by closing the console with BackQuote. A following Fire opens it
            // again with its own BackQuote.
            return play.Do("key BackQuote", $"click Set Avatar {resource}", $"type {value}", "key BackQuote");
        }

        // Quake at Back Scale 4, Quake (combo 1) by Knee Spike, Smash at Back Scale 6, then Smash (combo 1) at the
        // Body Core that the first Quake bared.
        private static Play HammerRound()
        {
            // Nine actions let all four abilities of the round be used in one turn.
            var play = Set(Fight(WeaponType.Hammer), "Actions", 9);
            Fire(play, -450, -15, 11, 0);
            Fire(play, -700, -320, 11, 0);
            Fire(play, 450, -15, 10, 180);
            return Fire(play, -450, -15, 10, 0);
        }

        private static Entity Part(Play play, string name)
        {
            // Passing true also finds inactive parts. First takes the earliest match, so a
            // repeated name only ever reads the first part.
            return play.beast.GetComponentsInChildren<BeastPart>(true).First(part => part.name == name).entity;
        }

        private static int Hp(Play play, string name)
        {
            return Part(play, name).health.amount;
        }

        // The projectiles of each ability used from now on, as they were when it ended.
        private static List<List<Projectile>> Shots(Play play)
        {
            var shots = new List<List<Projectile>>();
            // ToList copies the projectiles at the moment the ability ends, so later changes to
            // ability.projectiles do not alter what was recorded.
            play.avatar.onAbilityEnd += (Action<PlayerAbility>)(ability => shots.Add(ability.projectiles.ToList()));
            return shots;
        }

        /// <summary>
        /// Freeze, shake and sparks can be over before an assertion runs. Each flag is ORed every
        /// frame, so anything seen once stays true.
        /// </summary>
        private sealed class Feedback : MonoBehaviour
        {
            public bool froze;
            public bool shook;
            public bool sparked;

            /// <summary>
            /// This runs every frame, so even a single frame of freeze, shake or sparks is caught.
            /// </summary>
            private void Update()
            {
                froze |= World.isFrozen;
                shook |= WorldCamera.I.shaker.offset != Vector2.zero;
                sparked |= FindObjectOfType<ParticleSelfDestruct>() != null;
            }
        }
    }
}
