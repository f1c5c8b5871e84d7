// Stand-in for the maker's framework Vo (not published): HashVector, a position usable as a hash key. The key is
// the position divided by the scale and rounded to whole numbers, so points closer than about half the scale
// are the same key; vector is the position it was made from.
using System;
using UnityEngine;

namespace Vo
{
    public struct HashVector : IEquatable<HashVector>
    {
        public Vector2 vector { get; }
        private readonly long keyX;
        private readonly long keyY;

        public HashVector(Vector2 vector, float scale)
        {
            this.vector = vector;
            keyX = (long)Math.Round(vector.x / scale);
            keyY = (long)Math.Round(vector.y / scale);
        }

        public bool Equals(HashVector other)
        {
            return keyX == other.keyX && keyY == other.keyY;
        }

        public override bool Equals(object obj)
        {
            return obj is HashVector other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(keyX, keyY);
        }
    }
}
