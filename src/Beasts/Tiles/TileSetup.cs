/*
 * Empty marker component that requires a TileShape and runs in edit mode.
 */
using UnityEngine;

namespace BeastBreaker.Beasts.Tiles {

[SelectionBase]
[ExecuteInEditMode]
[RequireComponent(typeof(TileShape))]
public class TileSetup : MonoBehaviour
{

}

}
