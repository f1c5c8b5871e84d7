/*
 * Holds game-wide settings and static helpers. Awake sets a 60 FPS target and turns off automatic
 * 2D physics. The helpers snap directions to 32 even steps, bounce a direction off a surface,
 * write logs tagged with a filter name, and check the first Rewired player's buttons.
 */
using BeastBreaker.Arenas;
using BeastBreaker.Battle;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Data;
using BeastBreaker.Player;
using BeastBreaker.Player.Weapons;
using BeastBreaker.Resources;
using BeastBreaker.UI;
using System.Linq;
using System.Text;
using UnityAsync;
using UnityEngine;
using Vo;
using Rewired;

namespace BeastBreaker
{
    public class GameManager : VoSingleton<GameManager>
    {
        public const int BEAST_LAYER = 10;
        public const int ATTACK_LAYER = 11;

        /// <summary>
        /// 32 directions gives steps of 360 / 32 = 11.25 degrees.
        /// </summary>
        public const int NUM_SNAP_DIRECTIONS = 32;

        /// <summary>
        /// One shared builder, cleared at the start of every Log call.
        /// </summary>
        public static StringBuilder logStringBuilder = new StringBuilder();

        public int addedDifficulty { get; set; }

        [Header("Pointers")]
        public FightManager fightManager;
        public Camera worldCamera;
        

        public override void Awake()
        {
            base.Awake();

            // Set 60 FPS
            QualitySettings.vSyncCount = 0;
            // vSync is off because Unity ignores targetFrameRate while vSync is on.
            Application.targetFrameRate = 60;
            
            // Physics must then be simulated and synced by hand; FightManager calls
            // Physics2D.SyncTransforms between phases.
            Physics2D.autoSimulation = false;
        }

        // -- Input Helpers --
        public static Vector2 SnapDirection(Vector2 dir)
        {
            return VoHelp2D.SnapDirection(dir, NUM_SNAP_DIRECTIONS);
        }

        public static float SnapAngle(float angle)
        {
            return VoHelp2D.SnapAngle(angle, NUM_SNAP_DIRECTIONS);
        }

        /// <summary>
        /// Reflects and snaps, then turns the result one 11.25-degree step at a time toward the
        /// normal's side until its dot with the normal is above 0.1, so the bounce always leaves
        /// the surface. The loop tests whether the result is on the negative side of the normal's
        /// perpendicular and turns it by minus one step in that case, otherwise by plus one step.
        /// The 0.1 threshold assumes a unit normal.
        /// </summary>
        public static Vector2 BounceAndSnapVectorOffOfSurface(Vector2 dir, Vector2 normal)
        {
            Vector2 result = SnapDirection(Vector2.Reflect(dir, normal));

            while (Vector2.Dot(result, normal) <= 0.1f)
            {
                Vector2 perpToNormal = new Vector2(normal.y, -normal.x);

                bool isClockwise = Vector2.Dot(result, perpToNormal) < 0f;

                result = VoHelp2D.GetVector(VoHelp2D.GetAngle(result) + (isClockwise ? -1 : 1) * 360f / NUM_SNAP_DIRECTIONS, 1f);
            }

            return result;
        }

        // -- MISC --

        public static void Log(string text, LogFilter filter, Object obj = null)
        {
            logStringBuilder.Clear();
            logStringBuilder.Append(text);
            // The filter name goes on a second line, inside a tagged command string.
            logStringBuilder.Append("\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"");
            logStringBuilder.Append(filter.ToString());
            logStringBuilder.Append("\"}");
            Debug.Log(logStringBuilder.ToString(), obj);
        }

        public static bool IsIntentionButtonDown()
        {
            // Checks only the first player; true if any of the five buttons was pressed this
            // frame.
            Rewired.Player player = ReInput.players.GetPlayer(0);

            return
                player.GetButtonDown(2) ||
                player.GetButtonDown(6) ||
                player.GetButtonDown(9) ||
                player.GetButtonDown(8) ||
                player.GetButtonDown(7);
        }
    }
}
