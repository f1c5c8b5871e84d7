/*
 * Controls how a tile looks and collides: the render order of its inner and optional outer meshes,
 * shader values for acid, poison and flash, visibility with callbacks, and entities overlapping
 * its 2D collider. All effects write into one shared MaterialPropertyBlock that is reapplied to
 * the inner renderer after each change, so values set by one effect persist under another. A flash
 * pairs a coroutine with a promise, and a counter lets a newer flash end an older one. Awake
 * caches the collider that the collision and overlap methods use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

using UnityEngine;
using RSG;
using UnityAsync;
using BeastBreaker;
using Vo;
using DG.Tweening;

namespace BeastBreaker.Beasts.Tiles {
   
[SelectionBase]
[DisallowMultipleComponent]
[RequireComponent(typeof(TileShape))]
public class Tile : VoBehaviour {
   public Action onHide;
   public Action onShow;
   /// <summary>
   /// Shader property IDs are looked up once and reused for every write into matBlock.
   /// </summary>
   private static readonly int AddColor = Shader.PropertyToID("AddColor");
   private static readonly int Alpha = Shader.PropertyToID("Alpha");
   private static readonly int Acid = Shader.PropertyToID("Acid");
   private static readonly int Poison = Shader.PropertyToID("Poison");

   //
   // Configuration
   //
   [RequireReference] public MeshGenerator innerTile;
   public MeshGenerator outerTile;
   public bool isGrindableSurface;
   
   
   //
   // State
   //
   [SerializeField] private int _orderInLayer;

   public bool hasOuterTile => outerTile != null;
   /// <summary>
   /// The outer mesh sits at the given order and the inner one sits a step above it: setting 5
   /// gives outer 5 and inner 6, and the getter reads the inner order minus one, returning 5.
   /// </summary>
   public int orderInLayer {
      get { return innerTile.renderOrder.orderInLayer - 1; }
      set {
         _orderInLayer = value;
         innerTile.renderOrder.orderInLayer = value + 1;
         if (hasOuterTile) {
            outerTile.renderOrder.orderInLayer = value;
         }
      }
   }
   
   public Collider2D collider { get; private set; }
   private MaterialPropertyBlock _matBlock;
   /// <summary>
   /// Created on first use and reused by every effect, so setting one shader value leaves the
   /// earlier ones in place.
   /// </summary>
   public MaterialPropertyBlock matBlock {
      get {
         if (_matBlock == null) {
            _matBlock = new MaterialPropertyBlock();
         }
         return _matBlock;
      }
   }

   //
   // Life Cycle
   //
   private void Awake() {
      collider = GetComponent<Collider2D>();
      if (collider == null) {
         Debug.LogError("Tile does not have collider!");
      }
   }

   private Material baseMaterial;
   private Promise flashPromise;
   
   /// <summary>
   /// Runs in edit mode only: it is skipped while playing and until innerTile is assigned, since
   /// the setter writes to its renderer.
   /// </summary>
   private void OnValidate() {
      if (Application.isPlaying) {
         return;
      }
      if (innerTile == null) {
         return;
      }
      orderInLayer = _orderInLayer;
   }

   private void OnDisable() {
      // Resolves a pending flash so anything waiting on it continues when the tile is disabled.
      if (flashPromise != null && flashPromise.IsPending()) {
         flashPromise.Resolve();
      }
   }

   //
   // Interface
   //
   public void OverrideMaterial(Material material) {
      // Only the first override captures the shared material, so later overrides still restore the
      // original; ResetMaterial does nothing before any override.
      if (baseMaterial == null) {
         baseMaterial = innerTile.meshRenderer.sharedMaterial;
      }
      innerTile.meshRenderer.material = material;
   }

   public void ResetMaterial() {
      if (baseMaterial == null) {
         return;
      }
      innerTile.meshRenderer.material = baseMaterial;
   }

   public void ApplyMaterialBlock() {
      var renderer = innerTile.meshRenderer;
      if (renderer == null) {
         renderer = innerTile.GetComponent<MeshRenderer>();
      }
      renderer.SetPropertyBlock(matBlock);
   }

   //
   // Acide
   //
   public void SetAcidVisible(bool isVisible) {
      matBlock.SetFloat(Acid, isVisible ? 1f : 0f);
      ApplyMaterialBlock();
   }
   
   //
   // Poison
   //
   public void SetPoisonVisible(bool isVisible) {
      matBlock.SetFloat(Poison, isVisible ? 1f : 0f);
      ApplyMaterialBlock();
   }
   
   public async Task FlashPoison(float fadeTime) {
      // Enable visiblity
      innerTile.gameObject.SetActive(true);
      matBlock.SetFloat(Alpha, 0f);
      matBlock.SetFloat(Poison, 1f);
      ApplyMaterialBlock();

      float poison = 1f;
      // Poison eases from 1 to 0 over fadeTime with a cubic ease-in, reapplying the block on each
      // step while Alpha stays at 0.
      await DOTween
         .To(() => poison, x => {
            poison = x;
            matBlock.SetFloat(Poison, poison);
            ApplyMaterialBlock();
         }, 0f, fadeTime)
         .SetEase(Ease.InCubic)
         .WaitForCompletion();

      matBlock.SetFloat(Alpha, 1f);
      ApplyMaterialBlock();

      innerTile.gameObject.SetActive(false);
   }
   
   public IPromise Flash(Color flashColor, float fadeTime, float endAlpha = 1f) {
      // Coroutines cannot start on an inactive behaviour, so an already resolved promise is
      // returned and nothing changes.
      if (!isActiveAndEnabled) {
         return Promise.Resolved();
      }
      
      // A flash that is still running is resolved early so its callers continue; its coroutine
      // then stops at its next id check.
      if (flashPromise != null && flashPromise.IsPending()) {
         flashPromise.Resolve();
      }
      matBlock.SetColor(AddColor, flashColor);
      ApplyMaterialBlock();
      flashPromise = new Promise();
      StartCoroutine(FlashCo(flashColor, fadeTime, endAlpha));
      return flashPromise;
   }
   /// <summary>
   /// Each run claims a new animId; startAlpha is fixed at 1, so Alpha always fades from 1 toward
   /// endAlpha.
   /// </summary>
   IEnumerator FlashCo(Color flashColor, float fadeTime, float endAlpha) {
      animId++;
      int id = animId;
      float startAlpha = 1f;

      float t = 0f;
      while (t < fadeTime) {
         t += Time.deltaTime;
         // Progress is clamped to 0..1: with fadeTime 0.5, after 0.25 seconds AddColor is halfway
         // from flashColor to clear and Alpha is halfway from 1 to endAlpha.
         float lerp = Mathf.Clamp01(t / fadeTime);
         matBlock.SetColor(AddColor, Color.Lerp(flashColor, Color.clear, lerp));
         matBlock.SetFloat(Alpha, Mathf.Lerp(startAlpha, endAlpha, lerp));
         ApplyMaterialBlock();
         yield return null;

         // A newer Flash has bumped animId, so this run exits and leaves the shader values to the
         // newer one.
         if (id != animId) {
            yield break;
         }
      }

      // Reached when the fade ends; with a fadeTime of zero or less the loop is skipped, the
      // promise resolves at once and AddColor keeps flashColor.
      if (flashPromise != null && flashPromise.IsPending()) {
         flashPromise.Resolve();
      }
   }
   int animId;
   
   public void ClearFlash() {
      matBlock.SetColor(AddColor, Color.clear);
      ApplyMaterialBlock();
   }

   public void DisableCollision() {
      collider.enabled = false;
   }
   
   public void EnableCollision() {
      collider.enabled = true;
   }

   public void Hide() {
      innerTile.gameObject.SetActive(false);
      outerTile?.gameObject.SetActive(false);
      onHide?.Invoke();
   }
   
   public void Show() {
      innerTile.gameObject.SetActive(true);
      outerTile?.gameObject.SetActive(true);
      onShow?.Invoke();
   }

   public List<Entity> GetEntityOverlaps(LayerMask layerMask, EntityTeam excludeTeam) {
      if (!gameObject.activeInHierarchy) {
         Debug.LogWarning("Trying to get collider overlaps from " + name + ", but this gameobject is inactive", this);
      }
      
      var result = new List<Entity>();

      ContactFilter2D filter = new ContactFilter2D();
      filter.SetLayerMask(layerMask);
      filter.useLayerMask = true;

      // At most 32 overlapping colliders are read per call.
      Collider2D[] resultColliders = new Collider2D[32];
      int numOverlaps = Physics2D.OverlapCollider(collider, filter, resultColliders);
      for (int i = 0; i < numOverlaps; i++) {
         var entity = resultColliders[i].gameObject.GetComponent<Entity>();
         if (entity == null || entity.team == excludeTeam) {
            continue;
         }
         
         // ignore linked entities
         bool isLinked = false;
         // An entity linked to one already accepted is dropped, so each linked group is reported
         // once, by whichever member the physics query lists first.
         foreach (var existingEntity in result) {
            if (Entity.IsLinked(entity, existingEntity)) {
               isLinked = true;
               break;
            }
         }
         if (!isLinked) {
            result.Add(entity);
         }
      }

      return result;
   }

}

}
