/*
 * A named list type, so the whole configs file deserializes into one object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PixelArt
{
    [Serializable]
    public class ColoringConfigs : List<ColoringConfig>{ }
}
