/*
 * Holds a Facebook user's identifier, name, score and picture. Equality and hashing use Identifier
 * alone, and ordering puts higher scores first. The parameterless constructor builds a
 * placeholder, and the JSON constructor reads "id" and "name". Score starts at 0 in both, and
 * callers such as the scores loader set it.
 */
using System;
using System.Text;
using UnityEngine;
using Hive.Json;

namespace Facebook.Unity
{
    public class FBUserData : IComparable<FBUserData>
    {
        public FBUserData()
        {
            Identifier = "user"; Name = "Player"; Score = 0;
        }

        public FBUserData(JsonNode json)
        {
            Identifier = json.GetString("id");
            Name = json.GetString("name");
            Score = 0;
        }

        public string Identifier { get; private set; }
        public string Name { get; set; }
        public int Score { get; set; }
        public Texture2D Picture { get; set; }

        /// <summary>
        /// Two nulls are equal and one null is unequal; otherwise Equals compares identifiers.
        /// ReferenceEquals is used so the null tests do not call back into this operator.
        /// </summary>
        public static bool operator ==(FBUserData a, FBUserData b)
        {
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
                return true;
            else if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
                return false;
            else
                return a.Equals(b);
        }
        public static bool operator !=(FBUserData a, FBUserData b) { return !(a == b); }

        public override bool Equals(object obj)
        {
            var user = obj as FBUserData;
            if (System.Object.ReferenceEquals(user, null))
                return false;
            return this.Identifier == user.Identifier;
        }

        /// <summary>
        /// Matches Equals by hashing only Identifier, so two objects with the same id behave as one
        /// key.
        /// </summary>
        public override int GetHashCode() { return this.Identifier.GetHashCode(); }

        /// <summary>
        /// Sorts in descending order: a score of 90 against 50 returns -1 and comes first. The
        /// other object must not be null.
        /// </summary>
        public int CompareTo(FBUserData other)
        {
            if (this.Score > other.Score)
                return -1;
            else if (this.Score < other.Score)
                return 1;
            else
                return 0;
        }
    }
}
