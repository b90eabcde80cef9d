/*
 * The mark over an image that unlocks by rewarded videos: its label shows watched/needed.
 */
using UnityEngine;

namespace PixelArt.MainMenu
{
    public class FreeAdMark : MonoBehaviour
    {
        public TextLabel Label;
    }
}
