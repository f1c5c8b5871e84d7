/*
 * Hides its own GameObject while the projectile moves and shows it again when the move ends. The
 * handlers stay hooked while the object is inactive so it can come back, and projectile must be
 * assigned before Awake.
 */
using UnityEngine;

namespace BeastBreaker.Battle
{    
    public class ProjectileHighlight : MonoBehaviour
    {
        [SerializeField] private Projectile projectile;



        private void Awake()
        {
            projectile.onStartMove += OnProjectileStartMove;
            projectile.onEndMove += OnProjectileEndMove;
        }


        private void OnDestroy()
        {
            projectile.onStartMove -= OnProjectileStartMove;
            projectile.onEndMove -= OnProjectileEndMove;
        }


        private void OnProjectileStartMove()
        {
            gameObject.SetActive(false);
        }


        private void OnProjectileEndMove(Projectile projectile, MovePath path)
        {
            gameObject.SetActive(true);
        }
    }
}
