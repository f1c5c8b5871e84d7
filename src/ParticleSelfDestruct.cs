/*
 * Destroys its GameObject as soon as the assigned particle system stops emitting.
 */
using UnityEngine;

namespace BeastBreaker
{
    public class ParticleSelfDestruct : MonoBehaviour
    {
        public ParticleSystem particles;

        /// <summary>
        /// Fills the field when the component is added or reset in the editor.
        /// </summary>
        private void Reset()
        {
            particles = GetComponent<ParticleSystem>();
        }

        private void Update()
        {
            if (!particles.isEmitting)
            {
                Destroy(gameObject);
            }
        }
    }
}
