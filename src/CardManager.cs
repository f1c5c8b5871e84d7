/*
 * Empty component that needs a Player Avatar on its GameObject.
 */
using BeastBreaker.Player;
using DG.Tweening;
using UnityEngine;
using Vo;

namespace BeastBreaker
{
    [RequireComponent(typeof(Player.Avatar))]
    public class CardManager : MonoBehaviour
    {
        
    }
}
