/*
 * Pushes two shader floats into the sibling Tile's material block on awake, reset and inspector
 * edits: a gloss tilt from the tile's order in layer or the manual value, and a color tilt
 * rerolled at random each time.
 */
using BeastBreaker.Beasts.Tiles;
using UnityEngine;

namespace BeastBreaker.Rendering {

  [RequireComponent(typeof(Tile))]
  [ExecuteAlways]
  public class GlassMaterial : MonoBehaviour {

    [HideIfBool("autoTilt")]
    public float glossTilt;

    public bool autoTilt = true;

    void Awake() {
      UpdateMaterial();
    }

    void Reset() {
      UpdateMaterial();
    }

    void OnValidate() {
      UpdateMaterial();
    }

    Tile _tile;

    public Tile tile {
      get {
        if (_tile == null) {
          _tile = GetComponent<Tile>();
        }

        return _tile;
      }
    }

    void UpdateMaterial() {
      tile.matBlock.SetFloat("GlossTilt", autoTilt ? tile.orderInLayer : glossTilt);
      tile.matBlock.SetFloat("ColorTilt", Random.Range(0f, 6.28f));
      tile.ApplyMaterialBlock();
    }

  }

}
