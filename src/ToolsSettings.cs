/*
 * Editor tooling asset: bone snapping behavior, a health display prefab and a material for beast
 * overlays, and text assets used as templates for abilities, effects, region objects and
 * companions.
 */
using BeastBreaker;
using UnityEngine;

public class ToolsSettings : ScriptableObject
{
    [Header("Snap Tool")]
    public bool snapToOtherBones = false;

    [Header("Beast Overlays")]
    public GameObject healthDisplayPrefab = null;
    public Material beastAttackMaterial = null;

    [Header("Script Templates")]
    public TextAsset playerAbilityTemplate = null;
    public TextAsset statusEffectTemplate = null;
    public TextAsset spawnEffectTemplate = null;
    public TextAsset beastEffectTemplate = null;
    public TextAsset regionObjectTemplate = null;
    public TextAsset companionTemplate = null;
}
