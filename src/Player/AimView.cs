/*
 * Draws an aim preview from an AimData. It respawns pooled line segments for the path, places the
 * bounce arrow and the no-move marker, spawns area-of-effect previews along the path or at its
 * end, and writes the leftover step count. Each ShowAim call first despawns the previous lines and
 * destroys the earlier previews, so it can run every frame without piling up objects. A remainder
 * coroutine animates a trailing line, and the animId counter cancels a running animation whenever
 * a newer call bumps it. HideAim and disabling the component tear the preview down.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Vo;

namespace BeastBreaker.Player
{
    [RequireComponent(typeof(AreaOfEffect))]
    public class AimView : MonoBehaviour
    {
        public LineRenderer remainderLine;
        public GameObject arrow;
        public GameObject noMoveDisplay;

        public Material solidMaterial;
        public Material dottedMaterial;

        public TMP_Text remainingField;

        public PrefabPool linePool;

        /// <summary>
        /// Generation counter; a running remainder animation stops as soon as this differs from the
        /// value it captured.
        /// </summary>
        private int animId;

        /// <summary>
        /// The two points of the last shown path, start then end, replaced on each ShowAim.
        /// </summary>
        public List<Vector3> followPoints { get; private set; }

        private void OnDisable()
        {
            ClearAoe();
        }
        
        public void ShowAim(AimData data)
        {
            // Returns every line from the previous call to the pool before new ones are spawned.
            linePool.DespawnAll();
            var dir = (data.end - data.start).normalized;
            var distance = (data.end - data.start).magnitude;
            // With an unbounded segment length and one segment, the solid loop draws a single line
            // from 0 to distance, so the radius trims below only act at interior segment
            // boundaries.
            var lineSegment = float.MaxValue;
            var lineCount = 1;
            // Halfway between the ability's background colour and white; only the dotted path uses
            // it.
            var fadedColor = Color.Lerp(data.ability.bgColor, Color.white, 0.5f);

            if (data.isSolid)
            {
                for (var i = 0; i < lineCount; i++)
                {
                    var start = lineSegment * i;
                    var end = Mathf.Min(start + lineSegment, distance);
                    // Pulling both sides of an interior boundary in by the radius leaves a gap of
                    // one diameter between neighbouring segments.
                    if (start > 0)
                    {
                        start += data.radius;
                    }

                    if (end < distance)
                    {
                        end -= data.radius;
                    }

                    Vector3[] points =
                    {
                        data.start + dir * start,
                        data.start + dir * end
                    };

                    var line = linePool.Spawn<AimLine>();
                    line.line.SetPositions(points);
                    line.line.sharedMaterial = solidMaterial;
                    // Width is the diameter, so the drawn line spans the full radius on each side
                    // of the path.
                    line.line.startWidth = data.radius * 2;
                    line.line.endWidth = data.radius * 2;
                }
            }
            else
            {
                Vector3[] points =
                {
                    data.start,
                    data.end
                };
                var line = linePool.Spawn<AimLine>();
                line.line.SetPositions(points);
                line.line.sharedMaterial = dottedMaterial;
                line.line.startWidth = data.radius * 2;
                line.line.endWidth = data.radius * 2;

                line.line.startColor = fadedColor;
                line.line.endColor = fadedColor;
            }

            // The arrow sits at the end point facing the post-bounce direction and is hidden when
            // the path does not bounce.
            arrow.SetActive(data.doesBounce);
            arrow.transform.position = data.end;

            arrow.transform.up = data.endDir;

            // Old previews are destroyed before the list is recreated; CreateAoePreview depends on
            // this new list existing.
            ClearAoe();
            if (data.aoeData != null)
            {
                aoePreviews = new List<AreaOfEffect>();
                switch (data.aoeData.behavior)
                {
                    // Both bounce behaviours preview a single area at the end point, facing the
                    // starting direction.
                    case AoeBehavior.FirstBounce:
                    case AoeBehavior.EveryBounce:
                        if (data.doesBounce)
                        {
                            CreateAoePreview(data.aoeData.prefab, data.end, data.startDir);
                        }
                        break;
                    case AoeBehavior.EndOfMove:
                        // End-of-move previews appear only when the path reaches its end without
                        // bouncing.
                        if (!data.doesBounce)
                        {
                            CreateAoePreview(data.aoeData.prefab, data.end, data.startDir);
                        }

                        break;
                    case AoeBehavior.StepInterval:
                    case AoeBehavior.Constant:
                        var stepCount = 0;
                        // Steps sit at multiples of stepSize from the start, with one extra world
                        // unit of tolerance past the end. Example: stepSize 2, distance 7 and
                        // interval 2 give distTracker 2, 4, 6 and 8 (8 ≤ 8), stepCount 1 to 4, and
                        // previews at 4 and 8.
                        var distTracker = GameSettings.I.stepSize;
                        while (distTracker <= distance + 1)
                        {
                            stepCount++;
                            // Constant mode, or an interval of zero or less, previews every step;
                            // otherwise only every interval-th step gets one.
                            if (data.aoeData.behavior == AoeBehavior.Constant ||
                                data.aoeData.stepInterval <= 0 ||
                                stepCount % data.aoeData.stepInterval == 0)
                            {
                                // Positions follow startDir rather than the normalised
                                // start-to-end direction.
                                CreateAoePreview(data.aoeData.prefab, data.start +
                                                                      data.startDir *
                                                                      distTracker, data.startDir);
                            }

                            distTracker += GameSettings.I.stepSize;
                        }

                        break;
                    default:
                        Debug.LogWarning($"AOEBehavior {data.aoeData.behavior} unsupported");
                        break;
                }
            }

            remainderLine.enabled = false;
            if (remainderLine.enabled)
            {
                StartCoroutine(ShowRemainderCo(data));
            }
            else
            {
                // Bumping the counter makes any remainder animation still running from an earlier
                // call exit on its next frame.
                animId++;
            }

            noMoveDisplay.transform.position = data.start;
            // The marker appears only when start and end compare equal under Unity's tolerant
            // vector comparison.
            noMoveDisplay.SetActive(data.start == data.end);

            followPoints = new List<Vector3> {data.start, data.end};
            // Truncates to whole steps: remainingDist 5.5 with stepSize 2 shows "+2". A distance
            // below one step shows "+0", and a distance of zero or less clears the text.
            var stepsRem = (int) (data.remainingDist / GameSettings.I.stepSize);
            if (data.remainingDist > 0)
            {
                remainingField.text = $"+{stepsRem}";
                // Setting the world up axis keeps the text upright whatever rotation its parent
                // has.
                remainingField.transform.up = Vector3.up;
            }
            else
            {
                remainingField.text = "";
            }
        }

        /// <summary>
        /// End point of the last remainder animation started, used to skip restarting an identical
        /// one.
        /// </summary>
        private Vector2 remainderEndPos;
        /// <summary>
        /// Preview instances owned by this view; null when none are shown.
        /// </summary>
        private List<AreaOfEffect> aoePreviews;

        private IEnumerator ShowRemainderCo(AimData data)
        {
            // Example: end (0,0), endDir (1,0) and remainingDist 3 give endPos (3,0).
            var endPos = data.end + data.endDir * data.remainingDist;
            // Within 0.01 of the last animated end, the existing line is left alone and animId is
            // not bumped.
            if (VoHelp.IsClose(endPos, remainderEndPos, 0.01f))
            {
                yield break;
            }
            
            animId++;
            // Captured generation; any later bump of animId ends this run.
            var id = animId;
            
            remainderEndPos = endPos;
            var remainderPoints = new Vector3[]
            {
                data.end,
                data.end
            };

            // Both points start at the path end, so the line begins with zero length.
            remainderLine.SetPositions(remainderPoints);

            // Duration grows with length at 0.0001 seconds per unit, so a 3-unit remainder takes
            // 0.0003 seconds; a zero-length remainder skips the loop.
            var showTime = 0.0001f * (endPos - data.end).magnitude;
            var t = 0f;
            while (t < showTime)
            {
                yield return null;
                if (id != animId)
                {
                    yield break;
                }
                t += Time.deltaTime;
                // Clamped so that overshooting the duration on the last frame still lands exactly
                // on the end.
                var x = Mathf.Clamp01(t / showTime);
                remainderPoints[0] =
                    Vector2.Lerp(data.end, remainderEndPos, x);
                remainderLine.SetPositions(remainderPoints);
            }

            // The final snap also places the point when the loop never ran.
            remainderPoints[0] = remainderEndPos;
            remainderLine.SetPositions(remainderPoints);
        }

        public void HideAim()
        {
            linePool.DespawnAll();
            // Unlike ShowAim, this leaves the no-move marker and the remaining-step text as they
            // are.
            arrow.SetActive(false);
            ClearAoe();
        }

        private void CreateAoePreview(AreaOfEffect prefab, Vector2 position, Vector2 direction)
        {
            // Each preview is a fresh instance, not pooled; ClearAoe destroys it later.
            var preview = Instantiate(prefab);
            aoePreviews.Add(preview);
            preview.ShowAsPreview();
            preview.transform.position = position;
            // Pointing the local up axis along the direction orients the area shape.
            preview.transform.up = direction;
        }

        private void ClearAoe()
        {
            // Null means there is nothing to destroy, so repeated calls from ShowAim, HideAim and
            // OnDisable do no extra work.
            if (aoePreviews == null)
            {
                return;
            }
            
            foreach(var preview in aoePreviews)
            {
                Destroy(preview.gameObject);
            }

            // Dropping the reference keeps the destroyed objects from being destroyed again.
            aoePreviews = null;
        }
    }
}
