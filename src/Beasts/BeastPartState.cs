/*
 * Plain class with no members.
 */
using Rewired;
using UnityEngine;

namespace BeastBreaker.Beasts
{
    public class BeastPartState
    {
    }
}
