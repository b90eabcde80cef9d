/*
 * The gameplay button that clears the colouring being played: pressing it wipes the item's
 * progress, and the scene (palette, voxels) follows the item's clear event.
 */
using System;
using UnityEngine;

namespace PixelArt.Gameplay
{
    public class ClearColoringView : MonoBehaviour
    {
        public Button Button;

        public Coloring Item { get; set; }

        private void Start()
        {
            Button.OnPressed += OnPressed;
        }

        private void OnDestroy()
        {
            if (Button != null)
                Button.OnPressed -= OnPressed;
        }

        private void OnPressed(object sender, EventArgs e)
        {
            if (Item != null)
                Item.ClearProgress();
        }
    }
}
