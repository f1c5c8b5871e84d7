using System;
using System.IO;
using BeastBreaker.Beasts;
using BeastBreaker.Data;
using BeastBreaker.Example.Host;
using UnityEngine;
using Avatar = BeastBreaker.Player.Avatar;

namespace BeastBreaker.Tests
{
    /// <summary>
    /// A fight played as the example plays it: its scene and prefabs, its commands, the stand-in's frame loop.
    /// What the game logs and stamps is kept in <see cref="log"/>.
    /// </summary>
    internal sealed class Play
    {
        private readonly StringWriter output = new StringWriter();
        private readonly CommandInterpreter host;

        private Play(HostOptions options)
        {
            EngineHost.Reset();
            // The game's own console output lands in the same writer as the command output, so log
            // holds both in order.
            Console.SetOut(output);
            BattleScene.Build(options);
            BattleScene.Open();
            host = new CommandInterpreter(output);
            host.Begin();
        }

        /// <summary>Opens the battle scene with these options (the example's defaults, seed 1, the frog).</summary>
        public static Play Open(Action<HostOptions> configure = null)
        {
            var options = new HostOptions { seed = 1, beast = "0" };
            // configure runs after the defaults, so a test can change the seed or the beast.
            configure?.Invoke(options);
            return new Play(options);
        }

        /// <summary>Starts a fight through TestSetup's button with this weapon and its equipment.</summary>
        public static Play Fight(WeaponType weapon, Action<HostOptions> configure = null)
        {
            var play = Open(options =>
            {
                // Set before configure, so a test's configure can still change the equipment.
                options.equipment = weapon;
                configure?.Invoke(options);
            });
            // The weapon's enum name is the text chosen in TestSetup's choice.
            play.Do("click Test Setup", $"choose {weapon}");
            return play;
        }

        public string log => output.ToString();

        /// <summary>
        /// These read FightManager.I on each access, so they follow the current fight rather than
        /// one captured at creation.
        /// </summary>
        public FightManager fight => FightManager.I;

        public Avatar avatar => FightManager.I.avatar;

        public Beast beast => FightManager.I.beast;

        /// <summary>Runs each command as typed into the example, and the frames it sets going.</summary>
        public Play Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                host.Execute(command);
            }

            // Returning this lets commands and reads chain, as in Fight(...).Do(...).avatar.
            return this;
        }
    }
}
