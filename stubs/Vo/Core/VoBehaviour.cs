// Stand-in for the maker's framework Vo (not published): VoBehaviour, the MonoBehaviour base of the game's
// scripts. It adds nothing to MonoBehaviour that the game calls, and declares no Awake.
using UnityEngine;

namespace Vo
{
    public class VoBehaviour : MonoBehaviour
    {
    }
}
