/*
 * Component with no fields or behaviour.
 */
using UnityEngine;

namespace BeastBreaker.Beasts
{
    public class BeastBoneSetup : MonoBehaviour
    {
    }
}
