/*
 * Sets texture, rotation, tiling and offset shader properties on this object's Renderer through a
 * lazily created property block, rerun on awake, reset and inspector edits. UpdateMath first syncs
 * the uniform-scale fields and the raw tiling vector in whichever direction the uniformScale
 * toggle selects.
 */
using UnityEngine;

namespace BeastBreaker.Rendering {

  [ExecuteAlways]
  public class UVMaterial : MonoBehaviour {

    public Texture2D texture;

    public bool  uniformScale = true;
    [ShowIfBool("uniformScale")]
    public float scale        = 1f;

    [HideIfBool("uniformScale")]
    public Vector2 tiling = Vector2.one;

    [ShowIfBool("uniformScale")]
    public bool flipX;
    [ShowIfBool("uniformScale")]
    public bool flipY;

    [RangeAttribute(-180, 180)]
    public float rotation;

    public Vector2 offset = Vector2.zero;

    MaterialPropertyBlock _matBlock;

    public MaterialPropertyBlock matBlock {
      get {
        if (_matBlock == null) {
          _matBlock = new MaterialPropertyBlock();
        }

        return _matBlock;
      }
    }

    void Awake() {
      UpdateMaterial();
    }

    void Reset() {
      UpdateMaterial();
    }

    void OnValidate() {
      UpdateMaterial();
    }

    protected void UpdateMath() {
      // Example: scale 0.25 with flipX gives tiling (-0.75, 0.75); the other branch turns tiling.x
      // -0.75 back into scale 0.25 and flipX true.
      if (uniformScale) {
        tiling = new Vector2((1 - scale) * (flipX ? -1 : 1),
          (1 - scale) * (flipY ? -1 : 1));
      }
      else {
        scale = 1f - Mathf.Abs(tiling.x);
        flipX = tiling.x < 0;
        flipY = tiling.y < 0;
      }
    }

    protected virtual void UpdateMaterial() {
      UpdateMath();

      Renderer rend = GetComponent<Renderer>();
      // Without a Renderer nothing is applied, though the math above has already run.
      if (rend == null) { return; }

      if (texture != null) {
        matBlock.SetTexture("Sprite", texture);
      }

      matBlock.SetFloat("SpriteRotation", rotation);
      matBlock.SetVector("SpriteTiling", tiling);
      matBlock.SetVector("SpriteOffset", offset);

      rend.SetPropertyBlock(matBlock);
    }

  }

}
