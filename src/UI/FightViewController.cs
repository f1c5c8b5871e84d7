/*
 * Connects fight UI views to the FightManager's start and end events. On start it feeds the
 * beast's conditions, tile modifiers, stats and the flee resource to their views and subscribes to
 * avatar damage, which fades a full-screen flash; on end it unsubscribes and passes non-promotion
 * outcomes to the fight-over controller. AlignCameraToArena fits the world camera's field of view
 * and position to the playfield rectangle.
 */
using System.Collections;
using BeastBreaker.Battle.TileModifiers;
using BeastBreaker.Beasts;
using BeastBreaker.Records;
using BeastBreaker.Resources;
using UnityEngine;
using Vo;

namespace BeastBreaker.UI {

  public class FightViewController : VoBehaviour {
    /// <summary>
    /// Single instance: a later copy destroys its own GameObject in Awake.
    /// </summary>
    public static FightViewController I;

    [RequireReference] public FightView view;
    [RequireReference] public BeastStatsView beastView;
    [RequireReference] public ResourceView fleeView;
    [RequireReference] public RectTransform beastConditionViewParent;
    [RequireReference] public TileModifierListView beastTileModifiersView;
    [RequireReference] public RectTransform canvasTransform;
    [RequireReference] public CanvasGroup damageFlashGroup;

    [Header("External Pointers")]
    public WorldCamera worldCamera;
    public FightManager fightManager;
    public FightOverViewController fightOver;

    int flashId;

    private void Awake() {
      if (I != null) {
        Destroy(gameObject);
        return;
      }

      I = this;
    }

    private void OnEnable() {
      fightManager.onFightStart += OnFightStart;
      fightManager.onFightEnd += OnFightEnd;
    }

    private void OnDisable() {
      fightManager.onFightStart -= OnFightStart;
      fightManager.onFightEnd -= OnFightEnd;
    }

    private void OnFightStart() {
      // Children without a BeastConditionView are skipped by the null-conditional call.
      foreach (Transform beastConditionView in beastConditionViewParent) {
        beastConditionView.GetComponent<BeastConditionView>()
          ?.SetBeast(fightManager.beast);
      }

      beastTileModifiersView.SetBeast(fightManager.beast);

      beastView.SetBeastStats(fightManager.beast.displayName,
        fightManager.beast.stats, fightManager.beast.element);
      fleeView.SetResource(fightManager.flee);

      fightManager.avatar.entity.onDamaged += OnAvatarDamaged;
    }

    private void OnFightEnd(EndCondition endCondition) {
      if (endCondition != EndCondition.Promotion) {
        fightOver.EndFight(endCondition);
      }

      fightManager.avatar.entity.onDamaged -= OnAvatarDamaged;
    }

    public void AlignCameraToArena() {
      var playfieldWorldCenter =
        view.playfield.parent.TransformPoint(view.playfield.rect.center);
      var playfieldCanvasCenter
        = canvasTransform.InverseTransformPoint(playfieldWorldCenter);
      // Arena width scaled by how much wider the canvas is than the playfield, e.g. arena 10 with
      // canvas 1920 and playfield 960 gives 20.
      var arenaScreenWidth =
        VoSingleton<FightManager>.I.arena.width
        * (canvasTransform.rect.width / view.playfield.rect.width);
      var viewportWidth = arenaScreenWidth / worldCamera.camera.aspect;
      var scaleFactor = arenaScreenWidth / canvasTransform.rect.width;
      Vector3 arenaPosition
        = new Vector2(-playfieldCanvasCenter.x, -playfieldCanvasCenter.y)
        * scaleFactor;
      // Angle subtended by viewportWidth at cameraDist, e.g. width 20 at distance 10 gives
      // 2·atan(1) = 90 degrees.
      worldCamera.camera.fieldOfView
        = (2 * Mathf.Atan(viewportWidth * 0.5f / worldCamera.cameraDist)
           * Mathf.Rad2Deg);
      worldCamera.position = arenaPosition;
    }

    void OnAvatarDamaged(DamageRecord damageRecord) {
      // Only hits that applied damage flash the screen.
      if (damageRecord.damageApplied > 0) {
        StartCoroutine(FlashDamageCo());
      }
    }

    IEnumerator FlashDamageCo() {
      // A new flash cancels the previous one at its next yield.
      flashId++;
      int id = flashId;

      float flashTime = .75f;
      float t = 0;

      while (t < flashTime) {
        t += Time.deltaTime;
        float progress = VoHelp.SmoothOut(Mathf.Clamp01(t / flashTime));

        // Alpha starts near 1 and eases to 0 over .75 seconds.
        damageFlashGroup.alpha = 1 - progress;

        yield return null;
        if (id != flashId) { yield break; }
      }
    }

  }

}
