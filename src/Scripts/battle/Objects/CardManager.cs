using BeastBreaker.Player;
using DG.Tweening;
using UnityEngine;
using Vo;

namespace BeastBreaker
{
    [RequireComponent(typeof(UnityEngine.Avatar))]
    public class CardManager : MonoBehaviour
    {
        
    }
}
