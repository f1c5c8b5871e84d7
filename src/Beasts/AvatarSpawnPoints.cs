/*
 * Keeps an editable list of 2D avatar spawn points and hands back one of them picked at random.
 */
using System.Collections.Generic;
using Vo;
using UnityEngine;

namespace BeastBreaker.Beasts
{
    public class AvatarSpawnPoints : MonoBehaviour
    {
        public List<Vector2> points = new();

        public void CreateSpawnPoint()
        {
            // Each new point starts at the origin until it is moved.
            points.Add(Vector2.zero);
        }

        public Vector2 GetRandom()
        {
            return points.PickRandom();
        }
    }
}
