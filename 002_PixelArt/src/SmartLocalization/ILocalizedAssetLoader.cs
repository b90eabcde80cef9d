/*
 * Generic asset lookup by key and language code; T must derive from UnityEngine.Object.
 */
using UnityEngine;

namespace SmartLocalization
{
  internal interface ILocalizedAssetLoader
  {
    T LoadAsset<T>(string assetKey, string languageCode) where T : UnityEngine.Object;
  }
}
