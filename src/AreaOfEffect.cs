/*
 * Tracks which entities overlap this object's 2D collider and reports the changes to subscribers.
 * Each frame, Update runs UpdateOverlap, which diffs the current overlap against the stored
 * entities list and fires onRemoveEntities and then onAddEntities. The isPreview flag stops both
 * the per-frame checks and the OnDisable cleanup. A one-shot instance sets that flag after its
 * first check, so it only ever reports one overlap. FlashAndDie removes the whole object after
 * flashTime seconds.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityAsync;
using UnityEngine;

namespace BeastBreaker
{
    public class AreaOfEffect : MonoBehaviour
    {
        // ------------------------

        public Action<List<Entity>> onAddEntities;
        public Action<List<Entity>> onRemoveEntities;

        public float flashTime = 0.1f;
        public LayerMask layerMask;
        public Collider2D collider;
        public bool isOneShot = true;
        /// <summary>
        /// Set by ShowAsPreview, or by the first UpdateOverlap when isOneShot is on; nothing shown
        /// clears it again.
        /// </summary>
        private bool isPreview;

        // ------------------------

        public List<Entity> entities { get; private set; }

        // ------------------------

        void Awake()
        {
            // Created in Awake so the list exists before OnEnable, Update or OnDisable use it.
            entities = new List<Entity>();
        }

        private void Reset()
        {
            // Unity calls Reset when the component is added or reset in the editor, so new
            // instances default to the avatar attack layer.
            gameObject.layer = (int)GameLayer.AvatarAttack;
        }

        public void OnEnable()
        {
        }

        // When we are disabled, clean up to make sure we are not overlapping anything
        public void OnDisable()
        {
            // Previews and finished one-shot instances skip this cleanup, so their listeners and
            // entities list are left as they are.
            if (isPreview)
            {
                return;
            }

            if (entities.Count > 0)
            {
                // Every entity still inside is reported as removed before the list is cleared, so
                // listeners can undo whatever they applied on add.
                onRemoveEntities?.Invoke(entities);
            }

            entities.Clear();

            // Dropping the subscribers means a re-enabled instance starts with no listeners left
            // over from its last use.
            onAddEntities = null;
            onRemoveEntities = null;
        }

        // Every frame, update to see which entities are inside of the shape
        void Update()
        {
            if (isPreview)
            {
                return;
            }

            UpdateOverlap();
        }

        void UpdateOverlap()
        {
            // Moves collider poses up to date with this frame's transform changes before the
            // overlap query runs.
            Physics2D.SyncTransforms();

            ContactFilter2D contactFilter = new ContactFilter2D() { layerMask = layerMask, useLayerMask = true };
            // OverlapCollider fills at most this many slots, so one check sees at most 32
            // colliders.
            Collider2D[] results = new Collider2D[32];
            int resultsCount = Physics2D.OverlapCollider(collider, contactFilter, results);

            // The set removes duplicates when one entity owns several overlapping colliders.
            HashSet<Entity> currentEntities = new HashSet<Entity>();
            for (int i = 0; i < resultsCount; i++)
            {
                Entity entity = results[i].gameObject.GetComponent<Entity>();
                if (entity != null)
                {
                    currentEntities.Add(entity);
                }
            }

            List<Entity> toAdd = new List<Entity>();
            foreach (Entity entity in currentEntities)
            {
                if (!entities.Contains(entity))
                {
                    toAdd.Add(entity);
                }
            }

            List<Entity> toRemove = new List<Entity>();
            foreach (Entity entity in entities)
            {
                if (!currentEntities.Contains(entity))
                {
                    toRemove.Add(entity);
                }
            }

            // Removals are applied and reported before additions. For example, if the stored list
            // is {A, B} and the current overlap is {B, C}, listeners first get [A] as removed and
            // then [C] as added.
            if (toRemove.Count > 0)
            {
                foreach (Entity entity in toRemove)
                {
                    entities.Remove(entity);
                }

                onRemoveEntities?.Invoke(toRemove);
            }

            if (toAdd.Count > 0)
            {
                entities.AddRange(toAdd);
                onAddEntities?.Invoke(toAdd);
            }

            // After one full check, the preview flag stops Update and OnDisable, which freezes the
            // first result.
            if (isOneShot)
            {
                isPreview = true;
            }
        }

        /// <summary>
        /// The flag is set before activation, so the object is shown without ever checking for
        /// overlaps.
        /// </summary>
        public void ShowAsPreview()
        {
            isPreview = true;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The caller must have activated the object first. Destroy removes the whole GameObject,
        /// not only this component.
        /// </summary>
        public async Task FlashAndDie()
        {
            // Wait for some amount of time
            await Await.Seconds(flashTime).ConfigureAwait(this);

            // Die
            Destroy(gameObject);
        }
    }
}
