// Stand-in for the LL SDK's LLPrivacyManager (GDPR consent): Run answers at once that consent is
// given, so no consent popup is shown and no privacy button is offered; the terms-and-policy link
// cannot be fetched (no server here). Only test code raises the personal-data deletion request,
// through RaisePersonalDataDeleting.
using System;
using UnityEngine;

namespace Hive.PellaVik
{
    public class LLPrivacyManager
    {
        private static LLPrivacyManager _instance;

        static LLPrivacyManager()
        {
            PlayerLoop.Resetting += () =>
            {
                _instance = null;
                OnPersonalDataDeletingDetect = null;
                OnFirstGDPRPopupReadyToShow = null;
            };
        }

        public static event Action OnPersonalDataDeletingDetect;
        public static event Action OnFirstGDPRPopupReadyToShow;

        public static LLPrivacyManager Instance
        {
            get { return _instance ?? (_instance = new LLPrivacyManager()); }
        }

        public bool IsPrivacyButtonAvailable
        {
            get { return false; }
        }

        public void Run(LLPrivacySettings settings, Action<PrivacyPluginResponse> callback)
        {
            callback(PrivacyPluginResponse.AppInitializationAvailable);
        }

        public void GetTermsAndPolicyURI(Action<bool, string> callback)
        {
            callback(false, null);
        }

        public static void RaisePersonalDataDeleting()
        {
            OnPersonalDataDeletingDetect?.Invoke();
        }
    }
}
