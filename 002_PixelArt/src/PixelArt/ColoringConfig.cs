/*
 * Holds per-picture settings read from the configs JSON: the Id, type, number of blocking ads,
 * tags and two subscription links.
 */
using System;
using System.Collections.Generic;

namespace PixelArt
{
    [Serializable]  
    public class ColoringConfig
    {
        public string        Id;
        public ColoringType  Type;
        public int           CountBlockingAds;    
        public List<string>  Tags;

        public string        SubsPrimaryUrl;
        public string        SubsSecondaryUrl;
    }
}
