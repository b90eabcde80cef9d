/*
 * Product is the abstract item a purchase grants, exposing whether it is consumed.
 */
using UnityEngine;

namespace Hive.Market
{
    public abstract class Product
    {
        public abstract bool IsConsumed { get; }
        public abstract void Consume(bool restore = false);
    }
}
