/*
 * Pushes the UV sprite settings from UVMaterial into the tile's material property block, in play
 * mode and in the editor alike.
 */
using BeastBreaker.Rendering;
using UnityEngine;

namespace BeastBreaker.Beasts.Tiles
{
    [RequireComponent(typeof(Tile))]
    [ExecuteAlways]
    public class UVMaterialTile : UVMaterial
    {
        private Tile _tile;
        /// <summary>
        /// Resolved lazily, so it also works when UpdateMaterial runs before any component lookup
        /// has been made.
        /// </summary>
        public Tile tile
        {
            get
            {
                if (_tile == null)
                {
                    _tile = GetComponent<Tile>();
                }

                return _tile;
            }
        }

        protected override void UpdateMaterial()
        {
            // Recomputes the values first so the block receives current rotation, tiling and
            // offset.
            UpdateMath();
            
            // With no texture, the block keeps whatever sprite it held before.
            if(texture != null)
                tile.matBlock.SetTexture("Sprite", texture);
            tile.matBlock.SetFloat("SpriteRotation", rotation);
            tile.matBlock.SetVector("SpriteTiling", tiling);
            tile.matBlock.SetVector("SpriteOffset", offset);
            tile.ApplyMaterialBlock();
        }
    }
}
