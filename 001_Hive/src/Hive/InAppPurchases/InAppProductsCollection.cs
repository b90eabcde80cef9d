/*
 * Product catalogue kept in insertion order, where Add keeps each Identifier unique. Every lookup
 * is a linear scan comparing identifiers with string equality, and the product overloads delegate
 * to the identifier overloads. A ReadOnly flag, settable only inside the assembly, makes every
 * mutating method throw NotSupportedException. Reads and ResetProducts keep working while the flag
 * is set.
 */
using System;
using System.Collections.Generic;

namespace Hive.InAppPurchases
{
    public class InAppProductsCollection : IEnumerable<InAppProduct>
    {
        private readonly List<InAppProduct> _products = new List<InAppProduct>();


        
        /// <summary>
        /// The setter is internal, so code outside the assembly can read the flag but cannot change
        /// it.
        /// </summary>
        public bool ReadOnly { get; internal set; }
        
        public int Count
        {
            get { return _products.Count; }
        }

        public bool Contains(InAppProduct product)
        {
            if (product == null) {
                return false;
            }
            // Matches by identifier, not by reference, so a different instance with the same
            // identifier counts as contained.
            return Contains(product.Identifier);
        }

        public bool Contains(string productIdentifier)
        {
            for (int i = 0; i < _products.Count; i++) {
                if (_products[i].Identifier == productIdentifier) {
                    return true;
                }
            }
            return false;
        }

        public int IndexOf(InAppProduct product)
        {
            if (product == null) {
                return -1;
            }
            return IndexOf(product.Identifier);
        }

        /// <summary>
        /// Returns the first match; since Add rejects duplicates, there is at most one.
        /// </summary>
        public int IndexOf(string productIdentifier)
        {
            for (int i = 0; i < _products.Count; i++) {
                if (_products[i].Identifier == productIdentifier) {
                    return i;
                }
            }
            return -1;
        }

        public InAppProduct Find(string productIdentifier)
        {
            int index = IndexOf(productIdentifier);
            return (index >= 0) ? _products[index] : null;
        }

        /// <summary>
        /// Unknown identifiers are skipped, results follow the requested order, and repeated
        /// identifiers repeat entries; for ["a","x","a"] with only "a" known, the result is two
        /// references to "a".
        /// </summary>
        public InAppProduct[] Find(string[] productIdentifiers)
        {
            var result = new List<InAppProduct>();
            if (productIdentifiers != null) {
                for (int i = 0; i < productIdentifiers.Length; i++) {
                    int index = IndexOf(productIdentifiers[i]);
                    if (index >= 0) {
                        result.Add(_products[index]);
                    }
                }
            }
            return result.ToArray();
        }

        public void Add(InAppProduct product)
        {
            if (ReadOnly) {
                throw new System.NotSupportedException("Failed to add product. Collection is read-only.");
            }
            if (product == null) {
                throw new System.NullReferenceException("Failed to add product. Argument is null.");
            }
            // Uniqueness is checked by identifier, so a distinct object with an existing
            // identifier is rejected.
            if (Contains(product.Identifier)) {
                throw new System.InvalidOperationException("Failed to add product '" + product.Identifier + "'. It's already exists in the collection.");
            }
            _products.Add(product);
        }

        public bool Remove(InAppProduct product)
        {
            if (ReadOnly) {
                throw new NotSupportedException("Failed to add product. Collection is read-only.");
            }
            if (product == null) {
                throw new System.NullReferenceException("Failed to remove product. Argument is null.");
            }
            // The index is found by identifier, so this removes the stored product sharing that
            // identifier even if it is a different instance.
            int index = IndexOf(product);
            if (index < 0) {
                return false;
            }
            _products.RemoveAt(index);
            return true;
        }

        public bool Remove(string productIdentifier)
        {
            if (ReadOnly) {
                throw new NotSupportedException("Failed to add product. Collection is read-only.");
            }
            int index = IndexOf(productIdentifier);
            if (index < 0) {
                return false;
            }
            _products.RemoveAt(index);
            return true;
        }

        /// <summary>
        /// An invalid index throws ArgumentOutOfRangeException from List.RemoveAt.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (ReadOnly) {
                throw new System.NotSupportedException("Failed to add product. Collection is read-only.");
            }
            _products.RemoveAt(index);
        }

        public void Clear()
        {
            if (ReadOnly) {
                throw new System.NotSupportedException("Failed to add product. Collection is read-only.");
            }
            _products.Clear();
        }

        /// <summary>
        /// Read-only indexer, so it works even when ReadOnly is set; an index out of range throws.
        /// </summary>
        public InAppProduct this[int index]
        {
            get { return _products[index]; }
        }

        /// <summary>
        /// A null array does nothing and unknown identifiers are ignored. Reset acts on the
        /// products themselves rather than the list, so it is allowed while ReadOnly is set.
        /// </summary>
        public void ResetProducts(string[] productIdentifiers)
        {
            if (productIdentifiers == null) {
                return;
            }
            for (int i = 0; i < productIdentifiers.Length; i++) {
                var product = Find(productIdentifiers[i]);
                if (product != null) {
                    product.Reset();
                }
            }
        }

        /// <summary>
        /// Returns a new array, so changing it leaves the collection intact, but the product
        /// objects are shared.
        /// </summary>
        public InAppProduct[] ToArray()
        {
            return _products.ToArray();
        }
        
        /// <summary>
        /// Uses the List enumerator, so adding or removing items during enumeration makes the next
        /// MoveNext throw InvalidOperationException.
        /// </summary>
        public IEnumerator<InAppProduct> GetEnumerator()
        {
            return _products.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
