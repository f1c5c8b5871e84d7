/*
 * Drives a tile's visuals from its entity's damage, death and resurrection events: a white flash
 * on damage, a fainter flash then hide on death, and restoration on resurrection. Handlers are
 * attached in Awake and detached in OnDestroy.
 */
using System.Collections;
using BeastBreaker.Beasts.Tiles;
using BeastBreaker.Records;
using UnityEngine;
using Vo;

namespace BeastBreaker.Rendering {

  [DisallowMultipleComponent]
  [RequireComponent(typeof(Entity))]
  [RequireComponent(typeof(Tile))]
  public class EntityTileFlash : MonoBehaviour {

    public Entity entity { get; private set; }
    public Tile   tile   { get; private set; }

    int animId;

    void Awake() {
      entity = GetComponent<Entity>();
      tile = GetComponent<Tile>();

      entity.onDamaged += OnDamaged;
      entity.onDie += OnDie;
      entity.onResurrect += OnResurrect;
    }

    void OnDestroy() {
      entity.onDamaged -= OnDamaged;
      entity.onDie -= OnDie;
      entity.onResurrect -= OnResurrect;
    }

    void OnDamaged(DamageRecord damage) {
      tile.Flash(Color.white, .2f, endAlpha: 1f);
    }

    void OnDie(DeathRecord death) {
      // Collision goes off at once; the tile is hidden .2 seconds later, after the flash.
      tile.DisableCollision();

      tile.Flash(Color.white.Alpha(.35f), .2f, endAlpha: 1f);
      StartCoroutine(DieCo());
    }

    void OnResurrect() {
      tile.EnableCollision();
      tile.Show();

      tile.ClearFlash();
      // Bumping animId stops a pending DieCo from hiding the tile after it has been revived.
      animId++;
    }

    IEnumerator DieCo() {
      animId++;
      int id = animId;
      yield return new WaitForSeconds(.2f);

      if (id != animId) { yield break; }

      tile.Hide();
    }

  }

}
