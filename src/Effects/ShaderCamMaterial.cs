using UnityEngine;

namespace BeastBreaker.Effects
{
    /// <summary>
    /// Marks an object drawn with the camera-space shader material. BeastAttack requires it as a component;
    /// nothing reads from or calls into it, and nothing is drawn here.
    /// </summary>
    public class ShaderCamMaterial : MonoBehaviour
    {
    }
}
