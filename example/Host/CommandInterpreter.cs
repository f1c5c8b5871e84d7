// The example host (it plays Unity's part): the input device. Each typed command does what a player's mouse or
// keys would do, then frames run until the game waits for the player again (or a cap is reached).
using System.Globalization;
using System.IO;
using System.Linq;
using BeastBreaker.DebugTools;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Avatar = BeastBreaker.Player.Avatar;

namespace BeastBreaker.Example.Host
{
    /// <summary>
    /// Turns each text command into the pointer, key or Rewired input the game would receive, then
    /// runs engine frames through EngineHost until IsWaitingForInput holds and prints a status
    /// line. It sets isFinished on quit or once the fight-over panel shows.
    /// </summary>
    public class CommandInterpreter
    {
        public const string Usage =
@"Commands (one a line; '#' starts a comment):
  click <label>     click a UI button showing that text (or icon, or named so, e.g. ConsumableSlot),
                    or a GUI button such as ""Test Setup""
  choose <label>    the same as click (for the option of a choice)
  press <action>    press a Rewired action: 2 select, 3 cancel, 6-9 up/right/left/down, 10-13 abilities 1-4, 14 end turn
  key <KeyCode>     press a key, e.g. key BackQuote (opens the debug tools)
  hover <label>     move the mouse over a view showing that text or named so (an ability's details popup),
                    or else onto a shown link with that text (an ability or status effect named in the popup)
  aim <degrees>     move the mouse to the screen point at that angle from the avatar (0 = right, 90 = up)
  fire              click the left mouse button where the mouse is
  clickat <x> <y>   move the mouse over the world point (x, y) and click
  type <value>      type the value into the shown input field and click its OK button
  zone <effect> <n> lay a damage zone (BeastAttack, Acid or Sticky, magnitude n) over the beast's current attack,
                    as a zone system would: its value view, the attack's trigger, the avatar entering, stopping, leaving
  frames <n>        run n frames
  show              print what the views show, what the aim view draws while aiming, and the avatar's and the
                    beast's resources
  quit              stop";

        /// <summary>
        /// At most this many frames run after a command (two minutes of game time).
        /// </summary>
        public const int MaxFrames = 60 * 120;

        /// <summary>
        /// At least this many frames run after a command, so that what it pressed is seen.
        /// </summary>
        public const int MinFrames = 3;

        private readonly TextWriter output;
        /// <summary>
        /// Called after a command's frames only while the fight is not over; CheckFightOver prints
        /// its own summary instead.
        /// </summary>
        private readonly System.Func<string> status;
        /// <summary>
        /// The view that Hover last sent pointer-enter to, or null. It is kept so that the next
        /// hover on a different view, or a mouse move off its screen rectangle, first sends it
        /// pointer-exit. HoverLink leaves it as it is.
        /// </summary>
        private GameObject hovered;

        /// <summary>
        /// Once true, Execute returns false for every further line, blank and comment lines
        /// included.
        /// </summary>
        public bool isFinished { get; private set; }

        /// <param name="status">what to print after a command's frames (default: what the battle scene waits for)</param>
        public CommandInterpreter(TextWriter output, System.Func<string> status = null)
        {
            this.output = output;
            // A null status falls back to WaitingFor, which describes what the battle scene waits
            // for.
            this.status = status ?? WaitingFor;
        }

        /// <summary>
        /// Read again from BattleScene.current on each use, so it follows scene changes; it may be
        /// null, and each check tests for that before use.
        /// </summary>
        private static BattleSceneObjects scene => BattleScene.current;

        /// <summary>
        /// Runs frames until the just-opened scene waits for the player.
        /// </summary>
        public void Begin()
        {
            // Call once after the scene opens and before the first Execute, so the first command
            // meets a game that already waits.
            Settle();
        }

        /// <summary>
        /// Runs one command line; false once the host should stop (quit, or the fight is over).
        /// </summary>
        public bool Execute(string line)
        {
            // Trimming first means a line of spaces counts as empty, and a '#' after leading
            // spaces still marks a comment.
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                // Blank and comment lines print nothing and run no frames.
                return !isFinished;
            }

            output.WriteLine($"> {line}");
            int space = line.IndexOf(' ');
            // The text splits at the first space, so "clickat 1.5 2" gives the command "clickat"
            // and the argument "1.5 2". Only the command is lowercased; the argument keeps its
            // case.
            string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();

            bool settle;
            try
            {
                // int.Parse, float.Parse and Enum.Parse report bad input as FormatException,
                // ArgumentException or OverflowException. Those are caught so the line prints a
                // note and runs no frames; any other exception propagates.
                settle = Run(command, argument);
            }
            catch (System.Exception e) when (e is System.FormatException || e is System.ArgumentException || e is System.OverflowException)
            {
                output.WriteLine($"  bad argument for '{command}': {e.Message}");
                return !isFinished;
            }

            // A quit, or a frames command whose frames brought up the fight-over panel, stops here
            // without settling.
            if (isFinished)
            {
                return false;
            }

            if (settle)
            {
                Settle();
            }

            // Settle can itself finish the session through CheckFightOver, so isFinished is read
            // again.
            return !isFinished;
        }

        // Does what the command's device would; true when frames should then run until the game waits again.
        private bool Run(string command, string argument)
        {
            // Defaults to true so press, key and fire settle; the commands that only print, or
            // that found nothing to act on, set it to false.
            bool settle = true;
            switch (command)
            {
                case "click":
                case "choose":
                    settle = Click(argument);
                    break;
                case "press":
                    // Always player 0; the argument is the integer action id, so "press 14" ends
                    // the turn according to Usage.
                    ReInput.players.GetPlayer(0).PressButton(int.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "key":
                    // Parsing ignores case, so "key backquote" works; an unknown name throws
                    // ArgumentException, which Execute reports.
                    Input.PressKey(System.Enum.Parse<KeyCode>(argument, true));
                    break;
                case "hover":
                    settle = Hover(argument);
                    break;
                case "aim":
                    // Aim only moves the mouse, but settling still runs frames so that the game
                    // sees the new position.
                    settle = Aim(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "fire":
                    Input.PressMouseButton(0);
                    break;
                case "clickat":
                    settle = ClickAt(argument);
                    break;
                case "type":
                    settle = Type(argument);
                    break;
                case "zone":
                    // Frames run only when a zone was actually laid.
                    settle = DamageZoneCommand.Run(output, scene, argument);
                    break;
                case "frames":
                    // Runs exactly n frames with no waiting, then checks the fight-over panel,
                    // because those frames may have shown it.
                    EngineHost.RunFrames(int.Parse(argument, CultureInfo.InvariantCulture));
                    settle = false;
                    CheckFightOver();
                    break;
                case "show":
                    // Prints and runs no frames, so the game state stays as it was.
                    ViewPrinter.Print(output);
                    settle = false;
                    break;
                case "quit":
                // "exit" is accepted as well as "quit".
                case "exit":
                    isFinished = true;
                    settle = false;
                    break;
                case "help":
                    output.WriteLine(Usage);
                    settle = false;
                    break;
                default:
                    // An unknown command prints the usage text and runs no frames.
                    output.WriteLine($"  unknown command '{command}'");
                    output.WriteLine(Usage);
                    settle = false;
                    break;
            }

            return settle;
        }

        // ---------------------------------------------------------------------------------------------------
        // Waiting for the game
        // ---------------------------------------------------------------------------------------------------

        private void Settle()
        {
            // MinFrames run first so the game consumes what was just pressed before
            // IsWaitingForInput is checked; otherwise the state left over from before the press
            // could still read as waiting and stop the loop at once. RunUntil then runs at most
            // MaxFrames (7200) more frames.
            EngineHost.RunFrames(MinFrames);
            if (!EngineHost.RunUntil(IsWaitingForInput, MaxFrames))
            {
                // A timeout is only reported, and the session goes on.
                output.WriteLine($"  (the game did not wait for input within {MaxFrames} frames)");
            }

            if (!CheckFightOver())
            {
                output.WriteLine($"  ({status()})");
            }
        }

        /// <summary>
        /// True while the game waits for the player: a choice or debug popup is shown, the avatar's turn waits for
        /// an ability or aim, the test setup's button waits to be clicked, or the fight is over.
        /// </summary>
        public static bool IsWaitingForInput()
        {
            // Without a scene or fight manager, the game counts as waiting, so settling stops at
            // once.
            if (scene == null || scene.fightManager == null)
            {
                return true;
            }

            // Popups and the fight-over panel are checked before the avatar because they wait
            // whatever the avatar's phase is.
            if (IsFightOverShown() || IsChoiceShown() || IsDebugPopupShown())
            {
                return true;
            }

            Avatar avatar = scene.fightManager.avatar;
            if (avatar == null)
            {
                // With no avatar, the game waits only while TestSetup exists and its "Test Setup"
                // GUI button is shown; otherwise frames keep running up to the cap.
                return scene.testSetup != null && GUI.shownButtons.Contains("Test Setup");
            }

            return IsPlayerTurnWaiting(avatar);
        }

        private static bool IsPlayerTurnWaiting(Avatar avatar)
        {
            // The turn waits only in RESOLVING_INPUT and only with a weapon, which the checks
            // below read.
            if (avatar.phase != Avatar.Phase.RESOLVING_INPUT || avatar.weapon == null)
            {
                return false;
            }

            var weapon = avatar.weapon;
            // Both the weapon's canvas group and at least one active, interactable ability view
            // are needed; if every ability is disabled, the turn does not count as waiting.
            return weapon.canvasGroup.interactable
                && weapon.abilityViews.Any(view => view.gameObject.activeInHierarchy && view.button.interactable);
        }

        private static bool IsFightOverShown()
        {
            // activeInHierarchy is false while any parent is inactive, so a panel under a hidden
            // parent counts as not shown.
            return scene.fightViewController != null && scene.fightViewController.fightOver.panel.activeInHierarchy;
        }

        private static bool IsChoiceShown()
        {
            // GetComponentsInChildren skips inactive objects, so a choice counts as shown only
            // while its container holds at least one active button.
            return scene.choiceViewController != null && scene.choiceViewController.buttonContainer.GetComponentsInChildren<Button>().Length > 0;
        }

        private static DebugToolViewController DebugPanel()
        {
            // Returns the first DebugToolViewController under the debug tools object, or null when
            // there is no such object.
            return scene.debugTools != null ? scene.debugTools.GetComponentInChildren<DebugToolViewController>() : null;
        }

        private static bool IsDebugPopupShown()
        {
            DebugToolViewController panel = DebugPanel();
            return panel != null && (panel.choicePopup.activeInHierarchy || panel.valuePopup.activeInHierarchy);
        }

        /// <summary>
        /// Goes through the same cases in the same order as IsWaitingForInput but returns text,
        /// e.g. "waiting: player's turn, aiming; abilities &lt;key hint&gt; &lt;name&gt;, …"; a
        /// fight that is decided but still inside the turn gets a note appended.
        /// </summary>
        private static string WaitingFor()
        {
            if (scene == null || scene.fightManager == null)
            {
                return $"scene '{SceneManager.GetActiveScene().name}'";
            }

            if (IsChoiceShown())
            {
                return $"waiting: choose '{scene.choiceViewController.titleText.text}': {string.Join(", ", ButtonLabels(scene.choiceViewController.buttonContainer))}";
            }

            DebugToolViewController panel = DebugPanel();
            if (panel != null && panel.choicePopup.activeInHierarchy)
            {
                return $"waiting: choose in the debug popup: {string.Join(", ", ButtonLabels(panel.choiceButtonContainer))}";
            }

            if (panel != null && panel.valuePopup.activeInHierarchy)
            {
                return "waiting: type a value in the debug popup";
            }

            Avatar avatar = scene.fightManager.avatar;
            if (avatar == null)
            {
                return GUI.shownButtons.Count > 0 ? $"waiting: GUI buttons {string.Join(", ", GUI.shownButtons)}" : "no fight";
            }

            if (IsPlayerTurnWaiting(avatar))
            {
                var weapon = avatar.weapon;
                // Uses the same filter as IsPlayerTurnWaiting, but skips any view that has no
                // ability, because the label needs the ability's name.
                var ready = weapon.abilityViews.Where(view => view.gameObject.activeInHierarchy && view.button.interactable && view.ability != null)
                    .Select(view => $"{view.keyHint.text} {view.ability.displayName}");
                string aiming = avatar.isAiming ? ", aiming" : "";
                string over = scene.fightManager.isFightOver ? $"; the fight is decided ({scene.fightManager.endCondition}), it ends with the turn" : "";
                return $"waiting: player's turn{aiming}; abilities {string.Join(", ", ready)}{over}";
            }

            // Reached when nothing waits, for example after settling hit the frame cap.
            return $"avatar phase {avatar.phase}";
        }

        private static string[] ButtonLabels(Transform container)
        {
            // Each label is the first TMP text under the button, or else the button object's name,
            // so buttons that show only an icon are listed by name.
            return container.GetComponentsInChildren<Button>()
                .Select(button => button.GetComponentInChildren<TMP_Text>()?.text ?? button.name)
                .ToArray();
        }

        /// <summary>
        /// When the fight-over panel shows: prints the result and the battle's stats, lets a won fight move on to
        /// its next scene, and finishes.
        /// </summary>
        private bool CheckFightOver()
        {
            // A second call prints nothing and reports the fight as over.
            if (isFinished)
            {
                return true;
            }

            if (scene == null || scene.fightManager == null || !IsFightOverShown())
            {
                // False lets Settle go on to print the status line.
                return false;
            }

            FightManager fightManager = scene.fightManager;
            output.WriteLine($"  Fight over: {fightManager.endCondition} ({scene.fightViewController.fightOver.resultText.text}) after {fightManager.fullTurnCount} full turns");
            foreach (var stat in fightManager.battleStatTracker.allStats)
            {
                output.WriteLine($"  Stat {stat.label}: {stat.amount}");
            }

            // Only after a win does it wait for the next scene: at most 300 frames, until the
            // active scene's name differs from the battle scene's; if the scene does not change,
            // the battle scene's name is printed.
            if (fightManager.endCondition == EndCondition.PLAYER_WIN)
            {
                string battle = BattleScene.sceneName;
                EngineHost.RunUntil(() => SceneManager.GetActiveScene().name != battle, 5 * 60);
                output.WriteLine($"  (scene '{SceneManager.GetActiveScene().name}')");
            }

            // Set after a win or a loss alike, so Execute returns false from now on.
            isFinished = true;
            return true;
        }

        // ---------------------------------------------------------------------------------------------------
        // Pointer and keys
        // ---------------------------------------------------------------------------------------------------

        /// <summary>
        /// Clicks the first active UI button (under the canvas) showing the label, or the GUI button with it.
        /// </summary>
        private bool Click(string label)
        {
            // UI buttons under the canvas are tried before GUI buttons with the same label.
            Button button = FindButton(label);
            if (button != null)
            {
                if (!button.IsInteractable())
                {
                    // The click is still sent; Unity's Button ignores a click while it is not
                    // interactable, so the note explains why nothing may happen. The command still
                    // settles.
                    output.WriteLine($"  the button '{label}' is not interactable");
                }

                // The click goes straight to the button's handler rather than through a raycast,
                // so views lying on top of it cannot catch it.
                button.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
                return true;
            }

            string guiLabel = GUI.shownButtons.FirstOrDefault(shown => Matches(shown, label));
            if (guiLabel != null)
            {
                GUI.ClickButton(guiLabel);
                return true;
            }

            // When nothing matches, every shown label is printed so the command can be typed
            // again, and no frames run.
            output.WriteLine($"  no button '{label}' is shown; buttons: {string.Join(", ", ShownButtonLabels())}");
            return false;
        }

        private static Button FindButton(string label)
        {
            if (scene == null || scene.canvas == null)
            {
                return null;
            }

            var matches = scene.canvas.GetComponentsInChildren<Button>()
                .Where(button => button.IsActive() && ShowsLabel(button, label))
                .ToList();
            // Among matching buttons, an interactable one is preferred: with a disabled "OK" and
            // an enabled "OK", the enabled one is chosen; if every match is disabled, the first
            // match is returned.
            return matches.FirstOrDefault(button => button.IsInteractable()) ?? matches.FirstOrDefault();
        }

        private static bool ShowsLabel(Component component, string label)
        {
            // A component matches through any TMP text below it, through any sprite name below it,
            // or through its own object name with "(Clone)" removed, so an instance named
            // "ConsumableSlot(Clone)" matches "consumableslot".
            return component.GetComponentsInChildren<TMP_Text>().Any(text => Matches(text.text, label))
                || component.GetComponentsInChildren<Image>().Any(image => image.sprite != null && Matches(image.sprite.name, label))
                || Matches(component.name.Replace("(Clone)", ""), label);
        }

        /// <summary>
        /// Moves the pointer off the view it was over and onto the first active view under the canvas that takes
        /// pointer-enter events and shows the label (as the event system would tell them).
        /// </summary>
        private bool Hover(string label)
        {
            // Takes the first active and enabled behaviour, in canvas order, that handles
            // pointer-enter and shows the label anywhere in its subtree.
            MonoBehaviour target = scene?.canvas?.GetComponentsInChildren<MonoBehaviour>()
                .FirstOrDefault(behaviour => behaviour is IPointerEnterHandler && behaviour.isActiveAndEnabled && ShowsLabel(behaviour, label));
            if (target == null)
            {
                return HoverLink(label);
            }

            var pointer = new PointerEventData(EventSystem.current);
            // The old view gets pointer-exit only when the target changes; hovering the same view
            // again sends enter again without an exit.
            if (hovered != target.gameObject)
            {
                ExitHovered();
            }

            hovered = target.gameObject;
            if (target.transform is RectTransform rect)
            {
                // The same centre point goes to both the mouse position and the event, so handlers
                // that read either one see the same place.
                Input.SetMousePosition(ScreenRect(rect).center);
                pointer.position = ScreenRect(rect).center;
            }

            // Enter goes to the handlers on the target object itself, not to its parents or
            // children.
            Enter(hovered, pointer);
            return true;
        }

        private static void Enter(GameObject target, PointerEventData pointer)
        {
            foreach (IPointerEnterHandler handler in target.GetComponents<IPointerEnterHandler>())
            {
                handler.OnPointerEnter(pointer);
            }
        }

        /// <summary>
        /// Moves the mouse onto the first character of a shown link with that text and gives its text the
        /// pointer-enter; the text's own Update then finds the link under the mouse. The view hovered before keeps
        /// the pointer: the link lies in the popup it opened.
        /// </summary>
        private bool HoverLink(string label)
        {
            // Only the first linkCount entries of each text's linkInfo are read. FirstOrDefault on
            // this struct gives a default value with a null textComponent when no link matches,
            // which is what the next check tests.
            TMP_LinkInfo hoveredLink = (scene?.canvas?.GetComponentsInChildren<TMP_Text>() ?? new TMP_Text[0])
                .SelectMany(candidate => candidate.textInfo.linkInfo.Take(candidate.textInfo.linkCount)).FirstOrDefault(link => Matches(link.GetLinkText(), label));
            TMP_Text text = hoveredLink.textComponent;
            if (text == null)
            {
                output.WriteLine($"  nothing that can be hovered shows '{label}'");
                return false;
            }

            // Takes the centre of the link's first character in the text's local space;
            // TransformPoint turns it into canvas world space, which ScreenRect treats as screen
            // pixels.
            TMP_CharacterInfo character = text.textInfo.characterInfo[hoveredLink.linkTextfirstCharacterIndex];
            Vector2 point = text.transform.TransformPoint((character.bottomLeft + character.topRight) / 2f);
            Input.SetMousePosition(point);
            // Enter goes to the text object, while hovered stays on the view that opened the
            // popup.
            Enter(text.gameObject, new PointerEventData(EventSystem.current) { position = point });

            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  (mouse at {0:0}, {1:0})", point.x, point.y));
            return true;
        }

        /// <summary>Moves the mouse; the view that <c>hover</c> entered gets its pointer-exit when the mouse leaves it.</summary>
        private void MoveMouse(Vector2 point)
        {
            Input.SetMousePosition(point);
            // A hovered object without a RectTransform has no rectangle to test, so any mouse move
            // exits it.
            if (hovered != null && !(hovered.transform is RectTransform rect && ScreenRect(rect).Contains(point)))
            {
                ExitHovered();
            }
        }

        private void ExitHovered()
        {
            if (hovered != null)
            {
                // The exit event carries the mouse position that was already moved to, not the
                // position of the view being left.
                var pointer = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
                foreach (IPointerExitHandler handler in hovered.GetComponents<IPointerExitHandler>())
                {
                    handler.OnPointerExit(pointer);
                }
            }

            // hovered is cleared even when it was already null.
            hovered = null;
        }

        private static bool Matches(string shown, string label)
        {
            // A null shown text never matches; both sides are trimmed and compared ordinally
            // ignoring case, so " Attack " matches "attack".
            return shown != null && string.Equals(shown.Trim(), label.Trim(), System.StringComparison.OrdinalIgnoreCase);
        }

        private static string[] ShownButtonLabels()
        {
            var labels = new System.Collections.Generic.List<string>();
            if (scene != null && scene.canvas != null)
            {
                foreach (Button button in scene.canvas.GetComponentsInChildren<Button>())
                {
                    // For each button, the first non-empty text is used, then the first sprite
                    // name, then the object name; GUI buttons are added with a "(GUI)" suffix.
                    var text = button.GetComponentsInChildren<TMP_Text>().FirstOrDefault(t => !string.IsNullOrEmpty(t.text));
                    var icon = button.GetComponentsInChildren<Image>().FirstOrDefault(i => i.sprite != null);
                    labels.Add(text != null ? text.text : icon != null ? icon.sprite.name : button.name);
                }
            }

            labels.AddRange(GUI.shownButtons.Select(shown => $"{shown} (GUI)"));
            return labels.ToArray();
        }

        /// <summary>
        /// Puts the mouse on the screen point at this angle from the avatar, inside the playfield.
        /// </summary>
        private bool Aim(float degrees)
        {
            Avatar avatar = scene?.fightManager?.avatar;
            if (avatar == null)
            {
                output.WriteLine("  there is no avatar to aim from");
                return false;
            }

            Camera camera = scene.worldCamera.camera;
            Vector3 from = camera.WorldToScreenPoint(avatar.transform.position);
            float radians = degrees * Mathf.Deg2Rad;
            Vector3 worldDirection = new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0f);
            // The angle is applied in world space and a point 100 units along it is projected, so
            // the screen direction follows the camera's own mapping; only the normalized direction
            // is kept.
            Vector3 toward = camera.WorldToScreenPoint(avatar.transform.position + worldDirection * 100f);
            Vector2 direction = ((Vector2)(toward - from)).normalized;

            // A point on that ray, near the avatar and inside the playfield (away from the panels around it).
            Rect playfield = ScreenRect(scene.fightViewController.view.playfield);
            float distance = 120f;
            Vector2 point = (Vector2)from + direction * distance;
            // The point starts 120 pixels out and, while it lies outside the playfield, shrinks by
            // a factor of 0.8 each time: 120, 96, 76.8, 61.44 and so on. The loop stops once the
            // point is inside or the distance is 2 or less, in which case the point may still lie
            // outside.
            while (distance > 2f && !playfield.Contains(point))
            {
                distance *= 0.8f;
                point = (Vector2)from + direction * distance;
            }

            // MoveMouse is used, not Input directly, so a view entered by hover gets its exit if
            // the mouse leaves it.
            MoveMouse(point);
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  (mouse at {0:0}, {1:0})", point.x, point.y));
            return true;
        }

        private bool ClickAt(string argument)
        {
            // Splits on spaces or commas, so "3, -1.5" gives "3" and "-1.5".
            string[] parts = argument.Split(new[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            // A wrong count of parts, or no world camera, prints the usage and runs no frames; a
            // part that is not a number throws FormatException, which Execute reports.
            if (parts.Length != 2 || scene == null || scene.worldCamera == null)
            {
                output.WriteLine("  clickat needs a world point: clickat <x> <y>");
                return false;
            }

            var world = new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), 0f);
            Vector3 screen = scene.worldCamera.camera.WorldToScreenPoint(world);
            MoveMouse(screen);
            // The mouse is moved before the click, so the press lands on the world point.
            Input.PressMouseButton(0);
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  (mouse at {0:0}, {1:0})", screen.x, screen.y));
            return true;
        }

        /// <summary>
        /// Types into the shown input field, ends the edit as Enter would, and clicks the button beside it.
        /// </summary>
        private bool Type(string value)
        {
            // Takes the first field in canvas order that is both active and interactable.
            TMP_InputField field = scene?.canvas?.GetComponentsInChildren<TMP_InputField>()
                .FirstOrDefault(candidate => candidate.IsActive() && candidate.IsInteractable());
            if (field == null)
            {
                output.WriteLine("  no input field is shown");
                return false;
            }

            field.text = value;
            // Assigning text alone does not end an edit, so onEndEdit and onSubmit are invoked by
            // hand with the same value, in the order Enter would give.
            field.onEndEdit.Invoke(value);
            field.onSubmit.Invoke(value);

            // Clicks the first active button among all descendants of the field's parent; if there
            // is none, only the typed value and the two events remain.
            Button confirm = field.transform.parent.GetComponentsInChildren<Button>().FirstOrDefault(button => button.IsActive());
            if (confirm != null)
            {
                confirm.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
            }

            return true;
        }

        /// <summary>
        /// A UI rectangle in screen pixels (the canvas is screen-space overlay: world units are pixels).
        /// </summary>
        public static Rect ScreenRect(RectTransform rectTransform)
        {
            // Both corners go through TransformPoint, and min and max are taken per axis, so a
            // flipped transform still gives a positive size: corners (100, 50) and (40, 200) give
            // xMin 40, yMin 50, xMax 100, yMax 200.
            Rect rect = rectTransform.rect;
            Vector3 min = rectTransform.TransformPoint(rect.min);
            Vector3 max = rectTransform.TransformPoint(rect.max);
            return Rect.MinMaxRect(Mathf.Min(min.x, max.x), Mathf.Min(min.y, max.y), Mathf.Max(min.x, max.x), Mathf.Max(min.y, max.y));
        }
    }
}
