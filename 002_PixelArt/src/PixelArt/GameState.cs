/*
 * Scene-wide setup. It keeps the dialog camera alive across scene loads, starts with depth of
 * field off and starts the music. It picks ru-RU when the system language is Russian and en-US
 * otherwise. It also offers haptic helpers that do nothing unless the saved TapticEnabled flag is
 * set.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using Hive.IO.StorageFiles;

namespace PixelArt
{
    public class GameState : Singleton<GameState>
    {
        [SerializeField]
        private PostProcessingBehaviour _postProcessingBehaviour;
        public PostProcessingBehaviour PostProcessingBehaviour { get { return _postProcessingBehaviour; } }

        [SerializeField]
        private Camera _dialogCamera;

        void Start()
        {
            DontDestroyOnLoad(_dialogCamera.gameObject);
            // DOF stays off until GameField3D.SetDOFAperture gets a positive value.
            _postProcessingBehaviour.profile.depthOfField.enabled = false;
            SoundManager.Instance.PlayMusic("Audio/Music/millions_of_pixels");

            // locale
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                    SmartLocalization.LanguageManager.Instance.ChangeLanguage("ru-RU");
                    break;
                default:
                    SmartLocalization.LanguageManager.Instance.ChangeLanguage("en-US");
                    break;
            }

        }

        /// <summary>
        /// A single light impact.
        /// </summary>
        public void DoTaptic()
        {
            if (StorageFileSingleton<GameData>.Instance.TapticEnabled)
                HapticFeedback.DoHaptic(HapticFeedback.HapticForce.ImpactLight);
        }

        /// <summary>
        /// Uses the error notification pattern rather than an impact.
        /// </summary>
        public void DoTripleTaptic()
        {
            if (StorageFileSingleton<GameData>.Instance.TapticEnabled)
                HapticFeedback.DoHaptic(HapticFeedback.NotificationType.Error);
        }
    }
}
