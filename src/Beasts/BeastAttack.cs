/*
 * Defines a beast attack zone: a tile-shaped 2D collider that, when triggered, damages every
 * entity of the chosen kind whose position lies inside it, scaled from the parent beast's
 * strength. Whether it may fire depends on how many of its attacking entities are still alive, and
 * their death events hide the zone's mesh once too few remain. Cancel blocks only the next
 * TriggerAttack, which clears the flag whether or not it dealt damage. Overlap testing briefly
 * activates the object and then restores its own active flag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BeastBreaker.DamageZones;
using BeastBreaker.Player;
using BeastBreaker.Records;
using BeastBreaker.Beasts.Tiles;
using UnityEngine;
using Vo;

namespace BeastBreaker.Beasts
{
    [RequireComponent(typeof(TileShape))]
    [RequireComponent(typeof(Collider2D))]
    [RequireComponent(typeof(BeastBreaker.Effects.ShaderCamMaterial))]
    public class BeastAttack : VoBehaviour
    {
        [Tooltip("If an animation has multiple attacks, this is how you differentiate them")] 
        public int attackIndex = 0;
        
        /// <summary>
        /// Entities that perform this attack. Their alive count gates canAttack, and the first one
        /// is passed as the damage source.
        /// </summary>
        public List<Entity> attackingEntities;

        [Tooltip("The minimum number of attacking entities that have to be alive for the attack to trigger, 0 means all are required")]
        public int numAttackingEntitiesNecessary = 0;

        public DamageZoneTarget damageTarget = DamageZoneTarget.AvatarsOnly;
        
        /// <summary>
        /// Multiplier applied to the beast's strength in TriggerAttack before rounding up.
        /// </summary>
        public float damageModifier { get; set; } = 1.0f;
        
        //juice
        [Header("Juice")] 
        public ShakeDefinition attackShake;

        private Beast _beast;
        
        public Collider2D collider { get; private set; }
        public MeshGenerator meshGenerator { get; private set; }

        /// <summary>
        /// Filled by EvaluateAllOverlappingEntities and read by TriggerAttack. The same list is
        /// cleared and refilled each time rather than reallocated.
        /// </summary>
        public List<Entity> overlappingEntities { get; private set; }
        
        /// <summary>
        /// Set by Cancel and cleared at the end of the next TriggerAttack.
        /// </summary>
        bool wasCancelled = false;

        public bool isActive => gameObject.activeInHierarchy;

        public Beast beast
        {
            get
            {
                // The beast is found in the parents on first use and then cached.
                if (_beast == null)
                {
                    _beast = GetComponentInParent<Beast>();
                }
                return _beast;
            }
        }

        public bool canAttack
        {
            get
            {
                if (wasCancelled) return false;

                // Example: with three attacking entities and two alive, count is 2. A threshold of
                // 0 then fails (2 < 3), while a threshold of 2 passes. An empty list with
                // threshold 0 passes (0 >= 0).
                var count = 0;
                if (attackingEntities != null)
                {
                    foreach (var entity in attackingEntities)
                    {
                        if (entity.isAlive) count++;
                    }
                }
                
                if (numAttackingEntitiesNecessary == 0)
                {
                    return count >= attackingEntities.Count;
                }
                
                return count >= numAttackingEntitiesNecessary;
            }
        }

        void Reset()
        {
            // Runs when the component is added or reset in the editor. It puts the object on the
            // damage zone layer and sets the tile shape's mortar size to zero.
            gameObject.layer = (int)GameLayer.DamageZone;
            GetComponent<TileShape>().mortarSize = 0f;
        }

        void Awake()
        {
            collider = GetComponent<Collider2D>();
            // No component requirement covers MeshGenerator, so this can be null; Show and Hide
            // check for that.
            meshGenerator = GetComponent<MeshGenerator>();

            overlappingEntities = new List<Entity>();
        }

        void OnEnable()
        {
            // These subscriptions are matched by the removals in OnDisable, so toggling the object
            // does not stack handlers.
            Show();

            if (attackingEntities != null)
            {
                foreach (var entity in attackingEntities)
                {
                    entity.onDie += OnAttachedEntityDie;
                }
            }
        }

        void OnDisable()
        {
            if (attackingEntities != null)
            {
                foreach (var entity in attackingEntities)
                {
                    entity.onDie -= OnAttachedEntityDie;
                }
            }
        }

        public async Task TriggerAttack()
        {
            if (canAttack)
            {
                // Overlaps are recomputed at trigger time, so entities are judged by their current
                // positions.
                EvaluateAllOverlappingEntities();

                // Strength is cast to int first, then scaled and rounded up: strength 5 with
                // modifier 1.5 gives 7.5, dealt as 8.
                var damage = Mathf.CeilToInt((int)beast.stats.strength * damageModifier);
                foreach (var overlappingEntity in overlappingEntities)
                {
                    // Each hit is awaited in turn, so the next entity is damaged only after the
                    // previous Damage task finishes. The source is the first attacking entity, or
                    // null when the list is empty.
                    await overlappingEntity.Damage(damage, 
                        attackingEntities.Count > 0 ? attackingEntities[0] : null);
                }
                
                //some juice
                if (attackShake)
                {
                    WorldCamera.I.shaker.Shake(attackShake);
                }
            }

            // Runs even when the attack was blocked, so a Cancel affects only this one trigger.
            wasCancelled = false;
        }

        public List<Entity> GetAllPossibleEntities()
        {
            // A set, so an entity gathered from both the avatar and the projectile lists is tested
            // only once. The returned list follows the set's order, not the source lists'.
            var allEntities = new HashSet<Entity>();
            switch (damageTarget)
            {
                case DamageZoneTarget.AvatarsOnly:
                    
                    foreach (var avatar in Avatar.allAvatars)
                    {
                        allEntities.Add(avatar.entity);
                    }
                    
                    break;
                case DamageZoneTarget.ProjectilesOnly:

                    foreach (var projectile in Projectile.allProjectiles)
                    {
                        allEntities.Add(projectile.entity);
                    }
                    
                    break;
                case DamageZoneTarget.AvatarsAndProjectiles:

                    foreach (var avatar in Avatar.allAvatars)
                    {
                        allEntities.Add(avatar.entity);
                    }
                    foreach (var projectile in Projectile.allProjectiles)
                    {
                        allEntities.Add(projectile.entity);
                    }
                    
                    break;
                case DamageZoneTarget.AllEntities:

                    allEntities.UnionWith(Entity.allEntities);
                    
                    break;
                // No targets: the returned list is empty and the attack damages nothing.
                case DamageZoneTarget.None:

                    //nothing

                    break;
            }

            return allEntities.ToList();
        }
        
        public void EvaluateAllOverlappingEntities()
        {
            //activate the attack shape
            var activeSelf = gameObject.activeSelf;
            // The object is activated so the collider is live while the points are tested.
            // Activating an inactive object also runs OnEnable, and restoring it runs OnDisable.
            gameObject.SetActive(true);

            overlappingEntities.Clear();
            
            foreach (var entity in GetAllPossibleEntities())
            {
                // Only the entity's transform position is tested, so an entity whose pivot lies
                // outside the zone is not hit even if its body overlaps.
                if (collider.OverlapPoint(entity.transform.position))
                {
                    overlappingEntities.Add(entity);
                }
            }

            //set it back
            gameObject.SetActive(activeSelf);
        }

        public void Cancel()
        {
            wasCancelled = true;
            // Hidden at once; canAttack reports false until TriggerAttack clears the flag.
            Hide();
        }

        public void RefreshShape()
        {
            // Rebuilds the visible mesh from the tile shape's current outer outline, so call this
            // after the tiles change.
            meshGenerator.outline = GetComponent<TileShape>().GetOuterOutline();
            meshGenerator.Generate();
        }

        public void Show()
        {
            if (meshGenerator != null && meshGenerator.meshRenderer != null)
            {
                // Only turns the renderer on; when the attack cannot fire, the renderer is left as
                // it was.
                if (canAttack)
                {
                    meshGenerator.meshRenderer.enabled = true;
                }
            }
        }

        public void Hide()
        {
            if (meshGenerator != null && meshGenerator.meshRenderer != null)
            {
                meshGenerator.meshRenderer.enabled = false;
            }
        }

        void OnAttachedEntityDie(DeathRecord deathRecord)
        {
            // Hides the zone once the living attackers no longer meet the requirement checked by
            // canAttack.
            if (!canAttack)
            {
                Hide();
            }
        }
    }
}
