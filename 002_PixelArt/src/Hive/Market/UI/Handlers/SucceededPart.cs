/*
 * Forwards a ProductItem's purchase outcome to two UnityEvents.
 */
using System;
using UnityEngine.Events;

namespace Hive.Market.UI.Handlers
{
    [Serializable]
    public class SucceededPart : Handler
    {
        public UnityEvent OnSucceeded;
        public UnityEvent OnCancel;

        public override void Attach(ProductItem item)
        {
            item.OnSucceeded += Succeeded;
            item.OnCancel += Cancel;
        }

        public override void Remove(ProductItem item)
        {
            item.OnSucceeded -= Succeeded;
            item.OnCancel -= Cancel;
        }

        private void Succeeded()
        {
            OnSucceeded.Invoke();
        }

        /// <summary>
        /// Raised for any false result, including when the purchase refused to start because it was
        /// not loaded or was already busy.
        /// </summary>
        private void Cancel()
        {
            OnCancel.Invoke();
        }
    }
}
