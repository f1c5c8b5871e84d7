// Stand-in for the maker's framework Vo (not published): ShakeDefinition (global namespace), the asset that
// describes a camera shake: how long, how far (world units at magnitude 1) and how fast it shakes.
using UnityEngine;

public class ShakeDefinition : ScriptableObject
{
    public float duration = 0.25f;
    public float amplitude = 5f;
    public float frequency = 25f;
}
