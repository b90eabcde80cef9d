/*
 * Holds one picture's saved state: its progress state, unlock flag, count of ads shown and
 * background colour, converted to and from bytes with DataConverter.
 */
using UnityEngine;

namespace PixelArt
{
    public class ColoringData
    {
        public ColoringState State;
        public bool          Unlocked;
        public int           CountShownAds;
        public Color         Background = Color.white;

        public  ColoringData() { }
        /// <summary>
        /// A constructor cannot replace this, so each field is copied from a deserialized instance.
        /// Null bytes leave the defaults, including the white background.
        /// </summary>
        public  ColoringData(byte[] bytes)
        {
            if (bytes == null) 
                return;  
            var data = DataConverter.ToObject<ColoringData>(bytes);
            this.State   = data.State;
            this.Unlocked       = data.Unlocked;
            this.CountShownAds  = data.CountShownAds;
            this.Background     = data.Background;
        }

        public byte[] ToBytes() => DataConverter.ToBytes(this);

    }
}
