/*
 * Base component for a beast's turn logic. Setup finds the Beast on the same GameObject and
 * subscribes the virtual phase hooks to its events, and OnDestroy removes those same
 * subscriptions. Subclasses override the hooks or the async PlanTurn, SetupTurn and ResolveTurn
 * steps, which all do nothing by default, and they record the chosen action in the plan string.
 * Static helpers pick live tiles and attach or remove trigger callbacks on parts. Instance helpers
 * test the avatar's position against arena areas and revive dead parts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BeastBreaker;
using BeastBreaker.Arenas;
using BeastBreaker.Beasts.Parts;
using BeastBreaker.Beasts.Tiles;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Vo;

namespace BeastBreaker.Beasts.Brains
{
	[RequireComponent(typeof(Beast))]
	public abstract class BeastBrain : MonoBehaviour
	{
		public	Beast			beast		{ get; private set; }
		public	string			plan		{ get; set; }
		public	string			previousPlan { get; protected set; }
		
		// Setup ===========================================================================================================

		public virtual void Setup()
		{
			// Hooks only receive events after this runs, since subscription happens nowhere else;
			// RequireComponent makes sure a Beast is present to find.
			beast								= GetComponent<Beast>();
			beast.onStartTurn					+= OnStartTurn;
			beast.onPreSetup					+= OnPreSetup;
			beast.onPostSetup					+= OnPostSetup;
			beast.onPreResolve					+= OnPreResolve;
			beast.onPostResolve					+= OnPostResolve;
			beast.onEndTurn						+= OnEndTurn;
			beast.onCustomEvent					+= OnCustomEvent;
		}

		/// <summary>
		/// Removes the seven handlers Setup attached, so a destroyed brain stops reacting to the
		/// beast's events.
		/// </summary>
		public virtual void OnDestroy()
		{
		    beast.onStartTurn				-= OnStartTurn;
			beast.onPreSetup				-= OnPreSetup;
			beast.onPostSetup				-= OnPostSetup;
			beast.onPreResolve				-= OnPreResolve;
			beast.onPostResolve				-= OnPostResolve;
			beast.onEndTurn					-= OnEndTurn;
		    beast.onCustomEvent				-= OnCustomEvent;
		}

		protected virtual void OnStartTurn() {}
		protected virtual void OnPreSetup() {}
		protected virtual void OnPostSetup() {}
		protected virtual void OnPreResolve() {}
		protected virtual void OnPostResolve() {}
		protected virtual void OnEndTurn() {}
		protected virtual void OnCustomEvent(string eventName) {}
		

		// Planning ========================================================================================================
		public virtual async Task PlanTurn() { }
		
		// Setup ===========================================================================================================
		public virtual async Task SetupTurn() { }
		
		// Resolve =========================================================================================================
		public virtual async Task ResolveTurn() { }
		
		// Helper Functions ================================================================================================
		public static Tile ChooseValidTile(List<Tile> tiles)
		{
			// Returns the first tile, in the order ShuffleList yields, whose Entity component
			// exists and is alive. If no tile qualifies, including when the list is empty, the
			// result is null.
			foreach (var tile in tiles.ShuffleList())
			{
				var entity = tile.GetComponent<Entity>();
				if (entity != null && entity.isAlive)
				{
					return tile;
				}
			}

			return null;
		}
		
		
		// Trigger Parts =================================================
		
		public static bool HasTrigger(BeastPart part)
		{
			return part.GetComponent<TriggerTile>() != null;
		}

		public static void AddTrigger(BeastPart part, Func<Task> callback, TriggerCondition triggerCondition = TriggerCondition.OnDeath)
		{
			// A part keeps one TriggerTile from this helper. An existing one is reused, and only
			// its condition and callback are replaced. The trigger material is applied only when
			// the component is first added.
			var triggerTile = part.GetComponent<TriggerTile>();
			if (triggerTile == null)
			{
				triggerTile = part.gameObject.AddComponent<TriggerTile>();
				part.tile.OverrideMaterial(VisualSettings.I.triggerTileMaterial);
			}
			triggerTile.triggerCondition				= triggerCondition;
			triggerTile.triggerEvent					= TriggerEventType.CustomCallback;
			// The wrapper runs the caller's task first, with a null callback counting as already
			// completed. It then plays the beast's triggered animation and finally resolves the
			// avatar's overlap.
			triggerTile.callback						= async () =>
			{
				await (callback?.Invoke() ?? Task.CompletedTask);
				await part.beast.PlayTriggeredAnimation();
				// Pushes transform changes made by the animation into the 2D physics world, so the
				// overlap step below sees current collider positions.
				Physics2D.SyncTransforms();
				await FightManager.I.avatar.LeaveOverlap();
			};
		}
		
		public static void RemoveTrigger(BeastPart part)
		{
			var triggerTile = part.GetComponent<TriggerTile>();
			if (triggerTile != null)
			{
				Destroy(triggerTile);
			}
			// The material is reset even when the part had no trigger.
			part.tile.ResetMaterial();
		}


		// Battle Zones
		public bool IsAvatarInArea(ArenaArea area)
		{
			return FightManager.I.arena.IsPointInArea(FightManager.I.avatar.transform.position, area);
		}
		public bool IsAvatarInArea(TriggerArea area)
		{
			// A missing area logs an error and counts as the avatar not being inside, rather than
			// throwing.
			if (area == null)
			{
				Debug.LogError("BrainHelpers.IsAvatarInArea: No area has been assigned!");
				return false;
			}
			return area.ContainsPoint(FightManager.I.avatar.transform.position);
		}

		public bool IsBeastPartAlive(BeastPart part)
		{
			return part != null && part.entity.isAlive;
		}

		public async Task RegenerateBeastPart(BeastPart part)
		{
			// Calls Resurrect(0) only when the part is not alive, so calling this on a live part
			// does nothing.
			if (!IsBeastPartAlive(part))
			{
				await part.entity.Resurrect(0);
			}
		}
	}
}
