/*
 * Carries a store result code, the products involved and an optional message. Success means the
 * code is Ok, and ToString lists the product identifiers.
 */
using System;

namespace Hive.InAppPurchases
{
    /// <summary>
    /// Result of a store operation and the products it concerns.
    /// </summary>
    public class InAppEventArgs : EventArgs
    {
        public readonly InAppResultCodes ResultCode;
        public readonly InAppProduct[] Products;
        public readonly string Message;

        public InAppEventArgs(InAppResultCodes code, InAppProduct[] products, string message = null)
        {
            ResultCode = code;
            // A null products array becomes an empty one, so Products can always be iterated, by
            // ToString as well, without a null check.
            Products = products ?? new InAppProduct[0];
            Message = message;
        }

        public bool Succeeded
        {
            get { return ResultCode == InAppResultCodes.Ok; }
        }

        public override string ToString()
        {
            return string.Format("InAppEventArgs: {0}, products: [{1}]{2}", ResultCode,
                string.Join(", ", Array.ConvertAll(Products, p => p.Identifier)),
                string.IsNullOrEmpty(Message) ? "" : ", " + Message);
        }
    }
}
