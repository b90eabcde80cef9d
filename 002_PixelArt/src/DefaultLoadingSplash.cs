/*
 * Fades the splash logo out when the first privacy popup is ready, so the popup isn't covered.
 */
using Hive.PellaVik;
using Tween;

public class DefaultLoadingSplash : LoadingSplash
{
	const float DefaultFadeOutTime = 0.5f;
	[UnityEngine.SerializeField] UnityEngine.UI.Image _logo;
	
	void Awake()
	{
		LLPrivacyManager.OnFirstGDPRPopupReadyToShow += OnFirstGDPRPopupReadyToShow;
	}

	void OnDestroy()
	{
		LLPrivacyManager.OnFirstGDPRPopupReadyToShow -= OnFirstGDPRPopupReadyToShow;
	}

	void OnFirstGDPRPopupReadyToShow()
	{
		// This value is used as the fade duration, not as a wait. Any negative value falls back to
		// 0.5 s. Real time keeps the fade running even when the game's time scale is changed.
		float fadeOutTime = AppProfile.Instance.LLSdk.PrivacySettings.AdditionalDelayBeforeFirstGDPRPopup;
		if(fadeOutTime < 0)
		{
			fadeOutTime = DefaultFadeOutTime;
		}
		if(_logo != null)
		{
			_logo.RunTween(new OpacityTo(0f, fadeOutTime), TimeMode.RealTime);
		}
	}

	public override void Show()
	{
		base.Show();
	}
}
