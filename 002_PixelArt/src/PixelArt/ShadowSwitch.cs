/*
 * Binds a dropdown to the saved shadow type. The dropdown index is cast to and from ShadowType, so
 * the option order must match the enum values.
 */
using UnityEngine;
using UnityEngine.UI;
using Hive.IO.StorageFiles;

namespace PixelArt
{
    public class ShadowSwitch : MonoBehaviour
    {
        [SerializeField]
        private Dropdown _dropdown;
        void Start()
        {
            _dropdown.value = (int)StorageFileSingleton<GameData>.Instance.shadowType;
            _dropdown.onValueChanged.AddListener((value) =>
            {
                StorageFileSingleton<GameData>.Instance.shadowType = (ShadowType)value;
            });
        }
    }
}
