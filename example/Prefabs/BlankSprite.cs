// The example host's placeholder art (it plays the part of the sprites imported into Unity): a blank sprite of a
// plain size (100 by 100 world units, pivot in the middle), named after what it stands for.
using UnityEngine;

namespace BeastBreaker.Example
{
    public static class BlankSprite
    {
        public static Sprite Create(string name)
        {
            Sprite sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f),
                1f);
            sprite.name = name;
            return sprite;
        }
    }
}
