// The example host (it plays Unity's part): the screen. Nothing is drawn, so `show` prints what the views would
// show (their texts, icons and buttons, view by view) and where the arena background's sprites are, then the
// avatar's and the beast's resources as the game holds them.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using BeastBreaker.Arenas.Background;
using BeastBreaker.Battle.Consumables;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Player.Ability;
using BeastBreaker.Player.StatusEffects;
using BeastBreaker.Resources;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Avatar = BeastBreaker.Player.Avatar;

namespace BeastBreaker.Example.Host
{
    /// <summary>
    /// Reads the battle scene as it stands when Print is called and writes it out line by line;
    /// nothing is kept between calls except the compiled tag pattern.
    /// </summary>
    public static class ViewPrinter
    {
        /// <summary>
        /// Matches from a '&lt;' to the next '&gt;', so "&lt;color=red&gt;12&lt;/color&gt;" reads
        /// as "12"; text between a lone '&lt;' and a later '&gt;' is dropped along with them.
        /// </summary>
        private static readonly Regex RichTextTag = new Regex("<[^>]*>");

        /// <summary>
        /// Sections go views, recorded GUI buttons, aim, background sprites, then state; a missing
        /// scene or canvas gives one line and skips every section.
        /// </summary>
        public static void Print(TextWriter output)
        {
            BattleSceneObjects scene = BattleScene.current;
            if (scene == null || scene.canvas == null)
            {
                output.WriteLine("  (no battle scene)");
                return;
            }

            output.WriteLine("  -- views --");
            PrintViews(output, scene.canvas.transform);
            // The GUI line is written only when GUI.shownButtons holds at least one label.
            if (GUI.shownButtons.Count > 0)
            {
                output.WriteLine($"  GUI: {string.Join(", ", GUI.shownButtons.Select(label => $"[{label}]"))}");
            }

            PrintAim(output);
            // The arena's background, behind the playfield: where its sprites have scrolled to.
            var backgroundSprites = Object.FindObjectsOfType<ArenaBackgroundSpriteView>()
                .Select(view => $"{view.GetComponent<SpriteRenderer>().sprite.name} at {Point(view.transform.position)}");
            output.WriteLine($"  background: {string.Join(", ", backgroundSprites)}");

            output.WriteLine("  -- state --");
            PrintState(output, scene);
        }

        // ---------------------------------------------------------------------------------------------------
        // Views
        // ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// One line per active view (a game component named ...View or ...ViewController) that shows something:
        /// its texts, icons and buttons that are not another view's.
        /// </summary>
        private static void PrintViews(TextWriter output, Transform root)
        {
            // Only children active themselves start a walk, and Gather descends only through
            // active children, so inactive branches under the canvas never print.
            foreach (Transform child in root)
            {
                if (child.gameObject.activeSelf)
                {
                    PrintView(output, child, 0);
                }
            }
        }

        /// <summary>
        /// A node's line is written only when it gathered items; nested views go one level deeper
        /// under a printed line but stay at this depth under an empty one, so a view showing
        /// nothing adds no indent. Example: an empty view at depth 0 holding a view with a title
        /// prints that title's line at depth 0, two spaces in.
        /// </summary>
        private static void PrintView(TextWriter output, Transform node, int depth)
        {
            Component view = ViewOf(node.gameObject);
            var items = new List<string>();
            var nested = new List<Transform>();
            Gather(node, view, items, nested);

            if (items.Count > 0)
            {
                // A view prints as its type and node name, e.g. "StatusEffectView
                // 'StatusEffectView'" for a clone; a canvas child with no view prints its name
                // alone.
                string label = view != null ? $"{view.GetType().Name} '{Name(node)}'" : Name(node);
                output.WriteLine($"  {new string(' ', depth * 2)}{label}: {string.Join(" | ", items)}");
            }

            foreach (Transform child in nested)
            {
                PrintView(output, child, items.Count > 0 ? depth + 1 : depth);
            }
        }

        // The node's own items and those of its active descendants up to the next views, which are handed back.
        private static void Gather(Transform node, Component view, List<string> items, List<Transform> nested)
        {
            // Stopping here keeps a button's caption from being listed again as a plain text item.
            if (!AddItems(node, view, items))
            {
                return;
            }

            foreach (Transform child in node)
            {
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }

                // A child view gets its own line instead of joining this one; every other active
                // descendant is gathered with the same view, however deep it lies.
                if (ViewOf(child.gameObject) != null)
                {
                    nested.Add(child);
                }
                else
                {
                    Gather(child, view, items, nested);
                }
            }
        }

        /// <summary>
        /// The first BeastBreaker MonoBehaviour on the object whose type name ends in View or
        /// ViewController is taken; the components after it are not checked.
        /// </summary>
        private static Component ViewOf(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            {
                // Types in the global namespace have a null Namespace, read as empty so they never
                // count as views.
                string ns = behaviour.GetType().Namespace ?? "";
                string name = behaviour.GetType().Name;
                // ResourceView is left out, so a resource display is gathered into the line of the
                // view that holds it.
                if (ns.StartsWith("BeastBreaker") && !(behaviour is ResourceView)
                    && (name.EndsWith("View") || name.EndsWith("ViewController") || name.EndsWith("ListView")))
                {
                    return behaviour;
                }
            }

            return null;
        }

        // Adds what the node shows; false when its children are told already (a button shown by its label).
        private static bool AddItems(Transform node, Component view, List<string> items)
        {
            GameObject go = node.gameObject;

            Button button = go.GetComponent<Button>();
            // A button inside a view becomes one bracketed item and stops the walk there; a button
            // on the view's own object falls through, so its content is still gathered.
            if (button != null && (view == null || node != view.transform))
            {
                // The caption is the first non-empty TMP text on or under the button; with none,
                // the node name is used, so a captionless "Close(Clone)" prints "[Close]", or
                // "[Close, off]" when not interactable.
                TMP_Text caption = button.GetComponentsInChildren<TMP_Text>().FirstOrDefault(t => !string.IsNullOrEmpty(t.text));
                string label = caption != null ? OneLine(caption.text) : Name(node);
                items.Add(button.IsInteractable() ? $"[{label}]" : $"[{label}, off]");
                return false;
            }

            if (button != null)
            {
                items.Add(button.IsInteractable() ? "[button]" : "[button, off]");
            }

            TMP_Text text = go.GetComponent<TMP_Text>();
            // Texts named "Caption" are left out; the value beside them is labelled with their
            // parent's name instead.
            if (text != null && !string.IsNullOrEmpty(text.text) && node.name != "Caption")
            {
                // The text prints alone when it already starts with its label or the label is the
                // view's own name, else as "label: text"; e.g. a "Value" node under "Health"
                // showing "12/20" prints "Health: 12/20".
                string label = LabelOf(node);
                bool plain = text.text.StartsWith(label) || (view != null && label == Name(view.transform));
                items.Add(plain ? OneLine(text.text) : $"{label}: {OneLine(text.text)}");
            }

            Image image = go.GetComponent<Image>();
            // Images count only with a sprite, and print the sprite's name.
            if (image != null && image.sprite != null)
            {
                items.Add($"{LabelOf(node)}: icon {image.sprite.name}");
            }

            TMP_InputField field = go.GetComponent<TMP_InputField>();
            if (field != null)
            {
                items.Add($"{LabelOf(node)}: input \"{field.text}\"");
            }

            // Checking the view's own node adds the dark and selected marks once per ability view,
            // although Gather passes the same view down to every descendant.
            if (view is PlayerAbilityView abilityView && node == view.transform)
            {
                if (abilityView.darkOverlay.activeSelf)
                {
                    items.Add("(dark)");
                }

                if (abilityView.animator.GetBool("StaySelected"))
                {
                    items.Add("(selected)");
                }
            }

            // True lets Gather go on into the node's children.
            return true;
        }

        private static string LabelOf(Transform node)
        {
            // A resource display's value is named "Value" under its caption's parent: name it by the parent.
            return node.name == "Value" || node.name == "Label" || node.name == "Amount" ? Name(node.parent) : Name(node);
        }

        /// <summary>
        /// Instantiated copies carry "(Clone)"; removing it everywhere prints "Button(Clone)" as
        /// "Button".
        /// </summary>
        private static string Name(Transform node)
        {
            return node.name.Replace("(Clone)", "");
        }

        // The text as read on screen: rich-text tags (colours, links) dropped, on one line.
        private static string OneLine(string text)
        {
            // "\r" goes before "\n" turns into " / ", so "a\r\nb" reads "a / b" with one
            // separator.
            return RichTextTag.Replace(text, "").Replace("\r", "").Replace("\n", " / ");
        }

        // ---------------------------------------------------------------------------------------------------
        // Aim
        // ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// What each active aim view draws in the world: its shown lines, the bounce point and arrow, the no-move
        /// marker, the steps left after the bounce and the previews of the areas of effect.
        /// </summary>
        private static void PrintAim(TextWriter output)
        {
            // One block per AimView in the scene; with none, not even the heading is written.
            foreach (Player.AimView aim in Object.FindObjectsOfType<Player.AimView>())
            {
                output.WriteLine("  -- aim --");
                // Disabled lines are skipped; each line prints all its positions rounded by Point,
                // its material's name and its start width only.
                foreach (LineRenderer line in aim.GetComponentsInChildren<LineRenderer>().Where(line => line.enabled))
                {
                    var points = Enumerable.Range(0, line.positionCount).Select(i => Point(line.GetPosition(i)));
                    output.WriteLine($"  line {string.Join(" - ", points)}: {line.sharedMaterial?.name}, width {line.startWidth}");
                }

                if (aim.arrow.activeSelf)
                {
                    // The arrow's direction is its transform's up axis in world space, printed to
                    // two decimals with invariant formatting.
                    Vector3 up = aim.arrow.transform.up;
                    output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  bounce at {0}, arrow toward ({1:0.00}, {2:0.00})", Point(aim.arrow.transform.position), up.x, up.y));
                }

                if (aim.noMoveDisplay.activeSelf)
                {
                    output.WriteLine($"  no move at {Point(aim.noMoveDisplay.transform.position)}");
                }

                // The steps-left line appears only while the remaining field holds text.
                if (!string.IsNullOrEmpty(aim.remainingField.text))
                {
                    output.WriteLine($"  steps left: {aim.remainingField.text}");
                }

                // aoePreviews is private to AimView and read by reflection, so the name here must
                // follow any rename of that field; a null list prints no previews.
                var previews = (List<AreaOfEffect>)typeof(Player.AimView).GetField("aoePreviews", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(aim);
                foreach (AreaOfEffect preview in previews ?? new List<AreaOfEffect>())
                {
                    output.WriteLine($"  AoE preview {Name(preview.transform)} at {Point(preview.transform.position)}");
                }
            }
        }

        // ---------------------------------------------------------------------------------------------------
        // State
        // ---------------------------------------------------------------------------------------------------

        private static void PrintState(TextWriter output, BattleSceneObjects scene)
        {
            FightManager fightManager = scene.fightManager;
            if (fightManager == null || fightManager.avatar == null)
            {
                output.WriteLine("  no fight yet");
                return;
            }

            // fullTurnCount is printed one-based, so a count of 0 reads "turn 1".
            output.WriteLine($"  Fight: turn {fightManager.fullTurnCount + 1}, flee {Amount(fightManager.flee)}, end {fightManager.endCondition}");

            Avatar avatar = fightManager.avatar;
            var line = new StringBuilder();
            line.Append($"  Avatar at {Point(avatar.transform.position)}: ");
            line.Append($"health {Amount(avatar.entity.health)}, block {Amount(avatar.entity.block)}, charge {Amount(avatar.charge)}, ");
            line.Append($"actions {Amount(avatar.actions)}, ammo {Amount(avatar.ammo)}, speed {Amount(avatar.projectile.speed)}, ");
            line.Append($"essence {(avatar.essence != null ? avatar.essence.displayName : "none")}, phase {avatar.phase}");
            output.WriteLine(line.ToString());

            // GetComponentsInChildren without includeInactive lists only status effects and
            // consumables on active objects under the avatar, the avatar's own included.
            foreach (StatusEffect statusEffect in avatar.GetComponentsInChildren<StatusEffect>())
            {
                output.WriteLine($"    status effect {statusEffect.GetType().Name} '{statusEffect.displayName}': {Amount(statusEffect.value)}");
            }

            foreach (Consumable consumable in avatar.GetComponentsInChildren<Consumable>())
            {
                // A consumable without data is named by its object's name.
                output.WriteLine($"    consumable {(consumable.data != null ? consumable.data.name : consumable.name)}: uses {Amount(consumable.uses)}");
            }

            // Abilities come from the avatar's weapon; their step text passes through OneLine, so
            // tags and line breaks do not split the line.
            if (avatar.weapon != null && avatar.weapon.playerAbilities != null)
            {
                foreach (PlayerAbility ability in avatar.weapon.playerAbilities)
                {
                    output.WriteLine($"    ability {ability.displayName} ({ability.GetType().Name}): cost {Amount(ability.chargeCost)}, steps {OneLine(ability.GetSteps().GetDisplayString())}");
                }
            }

            Beast beast = fightManager.beast;
            if (beast == null)
            {
                return;
            }

            // Null vitals count in the total but never as alive: three vitals, one null and one
            // dead, print "1/3 alive".
            output.WriteLine($"  Beast {beast.displayName} ({beast.state}): vitals {beast.vitals.Count(v => v != null && v.isAlive)}/{beast.vitals.Count} alive; strength {Amount(beast.stats.strength)}, defense {Amount(beast.stats.defense)}, aggro {Amount(beast.stats.aggro)}");
            // Every condition type is asked for; those with a null buildup are skipped, so only
            // conditions the beast tracks appear.
            foreach (var conditionType in System.Enum.GetValues(typeof(BeastBreaker.Beasts.Conditions.BeastConditionType)).Cast<BeastBreaker.Beasts.Conditions.BeastConditionType>())
            {
                Resource buildup = beast.GetConditionBuildup(conditionType);
                if (buildup != null)
                {
                    output.WriteLine($"    condition {conditionType}: {Amount(buildup)}");
                }
            }

            foreach (BeastPart part in beast.GetComponentsInChildren<BeastPart>())
            {
                // Only parts with a living entity print, each at its world position with health
                // and block.
                if (part.entity == null || !part.entity.isAlive)
                {
                    continue;
                }

                output.WriteLine($"    {part.GetType().Name} '{part.name}' at {Point(part.transform.position)}: health {Amount(part.entity.health)}, block {Amount(part.entity.block)}");
            }
        }

        /// <summary>
        /// A null resource prints "-"; with a max it prints amount and max, e.g. 12 of 20 as
        /// "12/20", otherwise the amount alone, formatted with the invariant culture.
        /// </summary>
        private static string Amount(Resource resource)
        {
            if (resource == null)
            {
                return "-";
            }

            return resource.hasMax ? $"{resource.amount}/{resource.max}" : resource.amount.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only x and y print, each rounded to a whole number: (12.6, -3.4, 5) reads "(13, -3)".
        /// </summary>
        private static string Point(Vector3 position)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0}, {1:0})", position.x, position.y);
        }
    }
}
