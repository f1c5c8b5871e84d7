namespace BeastBreaker.Beasts.Parts;

using BeastBreaker.Records;
using UnityEngine;

public class BeastBone : MonoBehaviour
{
    public void Die(DeathRecord record)
    {
    }

    public void Regenerate()
    {
    }
}
