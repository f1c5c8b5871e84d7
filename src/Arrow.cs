/*
 * Destroys an arrow one frame after its required Projectile component finishes moving. The handler
 * is hooked to onEndMove in Awake, which gives any other handlers running in the same frame time
 * to finish before the arrow is gone.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BeastBreaker
{
    [RequireComponent(typeof(Projectile))]
    public class Arrow : MonoBehaviour
    {
        public Sprite icon;

        // ---------------------------------

        public Projectile projectile { get; private set; }

        // ---------------------------------

        private void Awake()
        {
            projectile = GetComponent<Projectile>();
            projectile.onEndMove += OnEndMove;
        }

        private void OnEndMove(Projectile projectile, MovePath path)
        {
            StartCoroutine(DestroyNextFrameCo());
        }

        IEnumerator DestroyNextFrameCo()
        {
            yield return null;
            Destroy(gameObject);
        }
    }
}
