/*
 * Shows an entity's current health as text and refreshes it on each health change. Amounts at or
 * below zero show "0", and beast scales whose max health is 1 show nothing. WatchEntity must be
 * called before StopWatchingEntity.
 */
using BeastBreaker.Player;
using BeastBreaker.Resources;
using Rewired;
using UnityEngine;
using Time = UnityEngine.Time;

namespace BeastBreaker.Beasts
{
    [SelectionBase]
	public class BeastHealthDisplay : MonoBehaviour
	{
		public TMPro.TMP_Text text;
		
		private Entity entity;

		public void WatchEntity(Entity entity)
		{
			this.entity = entity;
			entity.health.onChangeAmount += UpdateDisplay;
			
			// Called with no record so the current value shows at once; the handler never reads
			// the record.
			UpdateDisplay(null);
		}
		
		public void StopWatchingEntity()
		{
			entity.health.onChangeAmount -= UpdateDisplay;
			entity = null;
		}

		void Update()
		{
			transform.up = Vector3.up;
			
			var scale = transform.localScale;
			// Gives each local scale axis the sign of the parent's world scale, so a mirrored
			// parent (lossy x of -2) still yields a positive world scale and the text is not
			// flipped.
			scale.x = Mathf.Abs(scale.x) * (transform.parent.lossyScale.x < 0 ? -1 : 1);
			scale.y = Mathf.Abs(scale.y) * (transform.parent.lossyScale.y < 0 ? -1 : 1);
			transform.localScale = scale;
		}

		void UpdateDisplay(ResourceChangeRecord record)
		{
			//hide the display for indestructible scales
			if (entity.isBeastScale && entity.health.max == 1)
			{
				text.text = "";
				return;
			}
			
			if (entity.health.amount > 0)
			{
				text.text = entity.health.amount.ToString();
			}
			else
			{
				text.text = "0";
			}
		}
	}
}
