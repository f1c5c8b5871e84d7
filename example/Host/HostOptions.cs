// The example host (it plays Unity's part): the command-line options, i.e. what Unity's inspector would hold for
// TestSetup, and the scene data an encounter would hand the battle scene through SceneTransitioner.
using System;
using System.Collections.Generic;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Data;

namespace BeastBreaker.Example.Host
{
    /// <summary>
    /// Parse fills these fields from the argument list; each field starts at the default that Usage
    /// names, and each option it recognizes either overwrites a field or appends to a list.
    /// </summary>
    public class HostOptions
    {
        /// <summary>
        /// Lists the options that Parse accepts; Parse also accepts "-h" for help.
        /// </summary>
        public const string Usage =
@"Options:
  --beast <name|index>     the beast TestSetup may pick (default: any of the built beasts); also the beast of --battle-setup
  --equipment <weapon>     whose equipment TestSetup holds: Sword, Bow, Dagger, Hammer or Spellbook (default Sword).
                           TestSetup hands this same equipment to whichever weapon is chosen, so choose the same weapon.
  --level <n>              the beast's level (default 7)
  --strong-vs <condition>  TestSetup's beast is strong against this condition: Anger, Scar, Slow, Stun or Weakness
                           (more buildup to reach it; may repeat)
  --weak-vs <condition>    TestSetup's beast is weak against this condition (less buildup; may repeat)
  --essence <type>         the essence: Acid, Explosive or Poison (default Acid)
  --strong                 the strong essence instead of the weak one
  --no-consumables         carry no consumables (default: the built ones)
  --seed <n>               seeds UnityEngine.Random (default: unseeded)
  --battle-setup           start through SceneTransitioner and BattleSetup.OnReceivedData, with:
      --weapon <weapon>    the selected weapon and its equipment (default Sword)
      --player-started     the player started the fight (charge bonus)
  --scale-preview <name>   instead of a fight: a ScalePatternGenerator with this pattern enabled (Single, Grid, Hex,
                           Circles, PenroseP3, or None; may repeat) runs ""Show Preview"" and prints its scales
  --menu                   instead of a fight: a ButtonList and a SelectionGroup to move through with press 2, 3, 6-9
  --help                   this text";

        /// <summary>
        /// Null while --beast is absent; kept as text, since Usage allows a name or an index.
        /// </summary>
        public string beast;
        public WeaponType equipment = WeaponType.Sword;
        public int level = 7;
        /// <summary>
        /// --strong-vs and --weak-vs append each time they appear, so repeats add entries and
        /// duplicates are kept.
        /// </summary>
        public List<BeastConditionType> strongVs = new List<BeastConditionType>();
        public List<BeastConditionType> weakVs = new List<BeastConditionType>();
        public EssenceType essence = EssenceType.Acid;
        public bool strongEssence;
        public bool consumables = true;
        /// <summary>
        /// Null while --seed is absent.
        /// </summary>
        public int? seed;
        public bool battleSetup;
        /// <summary>
        /// Used only together with --battle-setup, according to Usage.
        /// </summary>
        public WeaponType weapon = WeaponType.Sword;
        public bool playerStarted;
        /// <summary>
        /// Each value is stored as ScalePreviewStart.Pattern returns it for the given text.
        /// </summary>
        public List<string> scalePreview = new List<string>();
        public bool menu;
        public bool help;

        public static HostOptions Parse(IList<string> args)
        {
            var options = new HostOptions();
            // Options are read left to right, and a later value overwrites an earlier one:
            // "--level 3 --level 9" leaves level 9.
            for (int i = 0; i < args.Count; i++)
            {
                string arg = args[i];
                // Option names must match exactly, with their case, while enum values below are
                // parsed ignoring case.
                switch (arg)
                {
                    case "--beast":
                        options.beast = Value(args, ref i);
                        break;
                    case "--equipment":
                        // "bow" parses to Bow; an unknown name throws ArgumentException, and
                        // Enum.Parse also accepts a numeric string.
                        options.equipment = Enum.Parse<WeaponType>(Value(args, ref i), true);
                        break;
                    case "--level":
                        // int.Parse uses the current culture; text that is not a number throws
                        // FormatException.
                        options.level = int.Parse(Value(args, ref i));
                        break;
                    case "--strong-vs":
                        options.strongVs.Add(Enum.Parse<BeastConditionType>(Value(args, ref i), true));
                        break;
                    case "--weak-vs":
                        options.weakVs.Add(Enum.Parse<BeastConditionType>(Value(args, ref i), true));
                        break;
                    case "--essence":
                        options.essence = Enum.Parse<EssenceType>(Value(args, ref i), true);
                        break;
                    case "--strong":
                        options.strongEssence = true;
                        break;
                    case "--no-consumables":
                        options.consumables = false;
                        break;
                    case "--seed":
                        options.seed = int.Parse(Value(args, ref i));
                        break;
                    case "--battle-setup":
                        options.battleSetup = true;
                        break;
                    case "--weapon":
                        options.weapon = Enum.Parse<WeaponType>(Value(args, ref i), true);
                        break;
                    case "--player-started":
                        options.playerStarted = true;
                        break;
                    case "--scale-preview":
                        options.scalePreview.Add(ScalePreviewStart.Pattern(Value(args, ref i)));
                        break;
                    case "--menu":
                        options.menu = true;
                        break;
                    case "--help":
                    case "-h":
                        options.help = true;
                        break;
                    default:
                        // Any other argument, including a stray value with no option before it,
                        // throws.
                        throw new ArgumentException($"unknown option '{arg}'");
                }
            }

            return options;
        }

        private static string Value(IList<string> args, ref int i)
        {
            // The option being read is the last argument: for ["--level"], i is 0 and 1 >= 1, so
            // it throws.
            if (i + 1 >= args.Count)
            {
                throw new ArgumentException($"option '{args[i]}' needs a value");
            }

            // Moving the caller's index onto the value means the loop's own i++ then steps to the
            // next option.
            i++;
            return args[i];
        }
    }
}
