/*
 * Unity asset holding a list of picture configs, and it can be created from the Assets create
 * menu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PixelArt
{
    [CreateAssetMenu(menuName = "ListColoringConfigs")]
    public class EditorColoringConfigs : ScriptableObject
    {
        public List<ColoringConfig> Data;
    }
}
