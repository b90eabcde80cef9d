/*
 * A ScaleButton that hides its pro label once the account is premium, checking at Awake and on
 * every later premium change.
 */
using Hive.IO.StorageFiles;
using UnityEngine;

namespace PixelArt
{
    public class FilterButton : ScaleButton
    {
        [SerializeField] private GameObject _proLabel;

        protected override void Awake()
        {
            base.Awake();
            StorageFileSingleton<GameData>.Instance.OnPremiumAccountChanged += DisableProLabel;
            DisableProLabel(StorageFileSingleton<GameData>.Instance.PremiumAccount);
        }

        private void DisableProLabel(bool premium)
        {
            // This only ever hides the label; a change back to non-premium leaves it as it is.
            if (premium)
            {
                _proLabel.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            StorageFileSingleton<GameData>.Instance.OnPremiumAccountChanged -= DisableProLabel;
        }
    }
}
