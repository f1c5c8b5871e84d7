/*
 * In Awake, instantiates the element that PickRandom returns from backgrounds as a child of this
 * object.
 */
namespace BeastBreaker.Arenas.Background;

using UnityEngine;
using Vo;

public class ArenaBackgroundSpawner : MonoBehaviour
{
    public ArenaBackground[] backgrounds;

    private void Awake()
    {
        Instantiate(backgrounds.PickRandom(), transform);
    }
}
