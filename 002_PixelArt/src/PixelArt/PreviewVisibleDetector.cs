/*
 * PreviewVisibleDetector republishes Unity's renderer visibility callbacks for this object as
 * events other components can subscribe to.
 */
using System;
using UnityEngine;

namespace PixelArt
{
    public class PreviewVisibleDetector : MonoBehaviour
    {
        public event Action BecameVisible;
        public event Action BecameInvisible;

        private void OnBecameVisible()
        {
            if (BecameVisible != null)
                BecameVisible();
        }

        private void OnBecameInvisible()
        {
            if (BecameInvisible != null)
                BecameInvisible();
        }
    }
}
