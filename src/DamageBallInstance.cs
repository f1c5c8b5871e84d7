/*
 * Controls a damage ball that starts hidden and is revealed and launched by ResolveMovement.
 * SetMoveDistance turns a step count into world units and resizes the line shape on the
 * warningZone to match. Overlap checks read the candidates from warningZone, test each entity's
 * position against the circle radius, and call OnEntityOverlap only for entities that have newly
 * entered.
 */
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Records;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vo;

namespace BeastBreaker
{
    public class DamageBallInstance : MonoBehaviour
    {
        [Header("Tweaks")]
        public int maxSteps = 100;

        public BeastAttack warningZone;
        public CircleCollider2D circleCollider;
        public GameObject graphicObject;

        private float moveDistance;

        public Entity entity { get; private set; }
        public List<Entity> overlappingEntities { get; private set; }

        /// <summary>
        /// For example, with the default maxSteps of 100 and a stepSize of 100, this gives 10000
        /// units.
        /// </summary>
        float maxMoveDistance => maxSteps * GameSettings.I.stepSize;

        void Awake()
        {
            entity = GetComponent<Entity>();
            overlappingEntities = new List<Entity>();
        }

        private void OnEnable()
        {
            // Every enable starts with the collider and graphic hidden until EnableBall runs.
            DisableBall();
        }

        private void OnDisable()
        {
            // Clearing the list means an entity still inside counts as new after the next enable.
            overlappingEntities.Clear();
        }

        void EvaluateAllOverlappingEntities()
        {
            var newOverlapping = new List<Entity>();

            // Only the warningZone's possible entities are tested. Each one's transform position
            // is checked as a point, so its collider size does not count.
            foreach (Entity entity in warningZone.GetAllPossibleEntities())
            {
                if (VoHelp2D.IsPointInCircle(entity.transform.position, transform.position, circleCollider.radius))
                {
                    if (!overlappingEntities.Contains(entity))
                    {
                        OnEntityOverlap(entity);
                    }

                    newOverlapping.Add(entity);
                }
            }

            // The list is replaced rather than updated, so entities that have left simply drop out
            // and trigger no callback.
            overlappingEntities = newOverlapping;
        }

        public void SetMoveDistance(int steps)
        {
            // Each step is GameSettings.I.stepSize units; for example, 3 steps at a stepSize of
            // 100 gives a length of 300.
            moveDistance = steps * GameSettings.I.stepSize;

            // The warningZone must carry a TileShape_Line, otherwise shape is null here.
            var shape = warningZone.GetComponent<TileShape_Line>();
            shape.length = moveDistance;

            warningZone.RefreshShape();
        }

        // Shoot the ball!
        public void ResolveMovement()
        {
            // The ball is made visible and collidable before the coroutine starts.
            EnableBall();
            StartCoroutine(ResolveMovementCo());
        }

        public void DisableBall()
        {
            circleCollider.enabled = false;
            graphicObject.SetActive(false);
        }

        public void EnableBall()
        {
            circleCollider.enabled = true;
            graphicObject.SetActive(true);
        }

        void OnEntityOverlap(Entity entity)
        {
        }

        IEnumerator ResolveMovementCo()
        {
            yield return null;
        }
    }
}
