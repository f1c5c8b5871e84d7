/*
 * Makes one object stand in for another entity. Its alive state, block and health are read from
 * targetEntity, and Damage, Die and Resurrect calls go straight to it. The target's attack,
 * damage, death and resurrect events are raised again as this entity's own events: they are
 * subscribed in Start and removed in OnDestroy, so listeners on the redirect see the target's
 * events. Its own Awake and turn hooks do nothing. In the editor, Reset tags the object when it
 * sits under a BeastBone, and OnValidate gives it a layer that matches the target's kind.
 */
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Records;
using BeastBreaker.Resources;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using Vo;
using Task = System.Threading.Tasks.Task;

namespace BeastBreaker {
	public class RedirectEntity : Entity {
		//------------------------------------
		// Internal Objects
		//------------------------------------
		[RequireReference]
		public Entity targetEntity;

		//------------------------------------
		// Properties
		//------------------------------------
		public override bool isAlive => targetEntity.isAlive;
		public override Resource block => targetEntity.block;
		public override Resource health => targetEntity.health;

		//------------------------------------
		// Lifecycle
		//------------------------------------
		void Reset() {
			// Runs when the component is added or reset in the editor. Only objects under a
			// BeastBone get the redirect tag, and OnDestroy clears that tag again.
			var beastBone = GetComponentInParent<BeastBone>();
			if (beastBone != null) {
				gameObject.tag = "BeastRedirect";
			}
		}

		/// <summary>
		/// The checks run in order, so a target with a BeastCore gets the BeastCore layer even if
		/// it also has a BeastScale or BeastBarrier. A target with none of the three leaves the
		/// layer as it is.
		/// </summary>
		void OnValidate() {
			if (targetEntity != null) {
				// Colliders are only on specific layers, so this ensures the right layer is set by the user
				if (targetEntity.GetComponent<RedirectEntity>() != null) {
					Debug.LogWarning("Setting a redirect entity as a target for a redirect entity is not supported!!", this);
					if (gameObject.layer != targetEntity.gameObject.layer) {
						gameObject.layer = targetEntity.gameObject.layer;
					}
				}
				if (targetEntity.GetComponent<BeastCore>() != null) {
					if (gameObject.layer != (int)GameLayer.BeastCore) {
						gameObject.layer = (int)GameLayer.BeastCore;
					}
				}
				else if (targetEntity.GetComponent<BeastScale>() != null) {
					if (gameObject.layer != (int)GameLayer.BeastScale) {
						gameObject.layer = (int)GameLayer.BeastScale;
					}
				}
				else if (targetEntity.GetComponent<BeastBarrier>() != null) {
					if (gameObject.layer != (int)GameLayer.BeastBarrier) {
						gameObject.layer = (int)GameLayer.BeastBarrier;
					}
				}
			}
		}

		/// <summary>
		/// Overridden with an empty body so the base Entity Awake does not run for this proxy.
		/// </summary>
		protected override void Awake() {
			// Do nothing
		}

		/// <summary>
		/// targetEntity must be assigned before Start, because these subscriptions use it without a
		/// null check.
		/// </summary>
		void Start() {
			// Events
			targetEntity.onAttacked += OnAttacked;
			targetEntity.onDamaged += OnDamaged;
			targetEntity.onDie += OnDie;
			targetEntity.onResurrect += OnResurrect;
		}

		/// <summary>
		/// Unsubscribing stops the target from calling into a destroyed object. The null check
		/// covers a target that was destroyed first.
		/// </summary>
		void OnDestroy() {
			// Events
			if( targetEntity != null ) {
				targetEntity.onAttacked -= OnAttacked;
				targetEntity.onDamaged -= OnDamaged;
				targetEntity.onDie -= OnDie;
				targetEntity.onResurrect -= OnResurrect;
			}
			gameObject.tag = "Untagged";
		}

		/// <summary>
		/// Each handler raises the target's event again on this entity, passing the same record.
		/// </summary>
		void OnAttacked(AttackRecord record) {
			onAttacked?.Invoke(record);
		}
		void OnDamaged(DamageRecord record) {
			onDamaged?.Invoke(record);
		}
		void OnDie(DeathRecord record) {
			onDie?.Invoke(record);
		}
		void OnResurrect() {
			onResurrect?.Invoke();
		}

		public override Task Damage(int amount, IDamageDealer attacker, ImpactRecord impact, bool ignoreBlock) {
			return targetEntity.Damage(amount, attacker, impact, ignoreBlock);
		}

		public override Task Die(IDamageDealer attacker, bool fromTouch, bool fromDamage = false, bool overrideInvulnerable = false) {
			return targetEntity.Die(attacker, fromTouch, fromDamage, overrideInvulnerable);
		}

		public override Task Resurrect(int withHealth = 0) {
			return targetEntity.Resurrect(withHealth);
		}

		protected override async Task StartTurn() {
			// Do nothing
		}

		protected override async Task EndTurn() {
			// Do nothing
		}
	}
}
