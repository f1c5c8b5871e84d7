/*
 * Asset that describes a damage zone: its display text and icon, the tiled pattern and colour used
 * to draw it, which kinds of entity it targets, and a list of effects. The five On... methods pass
 * each zone event to every effect in list order, with the attack and zone value unchanged.
 * GetAllPossibleEntities gathers candidate entities from the global avatar, projectile or entity
 * lists, chosen by damageTarget. DamageZoneValueView applies uiTiling as the background's
 * pixels-per-unit multiplier.
 */
using System.Collections.Generic;
using System.Linq;
using BeastBreaker.Beasts;
using UnityEngine;

namespace BeastBreaker.DamageZones
{
    [CreateAssetMenu(fileName = "NewDamageZone", menuName = "Beast Breaker/Damage Zone", order = -20)]
    public class DamageZoneDefinition : ScriptableObject
    {
        [Header("Damage Zone")]
        public string displayName;
        [TextArea] public string description;
        public Sprite icon;
        
        [Header("Zone Pattern")]
        public Sprite pattern;
        public Color color;

        /// <summary>
        /// Selects which global lists GetAllPossibleEntities reads; the default is avatars only.
        /// </summary>
        public DamageZoneTarget damageTarget = DamageZoneTarget.AvatarsOnly;
        /// <summary>
        /// When false, DamageZoneValueView hides the magnitude counter.
        /// </summary>
        public bool hasMagnitude = true;
        
        public List<DamageZoneEffect> effects = new List<DamageZoneEffect>();

        // makes textures eg 2 => 1/2 size! suggest 10
        public float uiTiling = 10f;
        public float worldTiling = 10f;
        
        public void OnTriggerAttack(BeastAttack attack, DamageZoneValue zoneValue)
        {
            foreach (var effect in effects)
            {
                effect.OnTriggerAttack(attack, zoneValue);
            }
        }

        public void OnEntityEnter(Entity entity, BeastAttack attack, DamageZoneValue zoneValue)
        {
            foreach (var effect in effects)
            {
                effect.OnEntityEnter(entity, attack, zoneValue);
            }
        }

        public void OnEntityExit(Entity entity, BeastAttack attack, DamageZoneValue zoneValue)
        {
            foreach (var effect in effects)
            {
                effect.OnEntityExit(entity, attack, zoneValue);
            }
        }

        public void OnEntityStartMove(Entity entity, BeastAttack attack, DamageZoneValue zoneValue)
        {
            foreach (var effect in effects)
            {
                effect.OnEntityStartMove(entity, attack, zoneValue);
            }
        }

        public void OnEntityStopMove(Entity entity, BeastAttack attack, DamageZoneValue zoneValue)
        {
            foreach (var effect in effects)
            {
                effect.OnEntityStopMove(entity, attack, zoneValue);
            }
        }
        
        public List<Entity> GetAllPossibleEntities()
        {
            // A set, so an entity reached more than once is returned only once.
            HashSet<Entity> entities = new HashSet<Entity>();

            switch (damageTarget)
            {
                case DamageZoneTarget.AvatarsOnly:
                    foreach (var avatar in Player.Avatar.allAvatars)
                    {
                        entities.Add(avatar.entity);
                    }
                    break;
                case DamageZoneTarget.ProjectilesOnly:
                    foreach (var projectile in Projectile.allProjectiles)
                    {
                        entities.Add(projectile.entity);
                    }
                    break;
                case DamageZoneTarget.AvatarsAndProjectiles:
                    foreach (var avatar in Player.Avatar.allAvatars)
                    {
                        entities.Add(avatar.entity);
                    }
                    foreach (var projectile in Projectile.allProjectiles)
                    {
                        entities.Add(projectile.entity);
                    }
                    break;
                case DamageZoneTarget.AllEntities:
                    // Takes every registered entity from Entity.allEntities, not only avatars and
                    // projectiles.
                    entities.UnionWith(Entity.allEntities);
                    break;
                // None adds nothing, so the result is an empty list; a value that matches no case
                // gives the same result.
                case DamageZoneTarget.None:
                    break;
            }
            
            // Copied into a new list whose order follows the set and is not guaranteed.
            return entities.ToList();
        }
    }
}
