/*
 * Grants a product by opening a web link. The link counts as loaded whenever it is non-empty, and
 * it has no price. Get runs a coroutine on the game object that opens the link, keeps sound muted
 * for one second, then consumes the product and reports success. A flag blocks a second Get while
 * that coroutine runs.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Hive.Market
{
    public class OpenURLPurchase : Purchase
    {
        private string _url;

        private bool _requestInProgress;

		public OpenURLPurchase(string key, Product product, string url) : base(key, product)
		{
            _url = url;
        }

		public static Purchase Create(string key, Product product, string url)
		{
			return new OpenURLPurchase(key, product, url);
		}

        public override bool IsLoaded
        {
            get { return !string.IsNullOrEmpty(_url); }
        }

        public override string Price
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Nothing needs fetching, so the callback runs at once; unlike Get, this calls cb without
        /// a null check, so cb must be non-null.
        /// </summary>
        public override void Load(Action cb)
        {
            cb();
        }

        public override void Get(Action<bool> cb)
        {
            if (IsLoaded == false || _requestInProgress)
            {
                Debug.LogFormat("LikeFacebookPurchase->Get breake IsLoaded: {0}", IsLoaded);
                if (cb!= null)
                    cb(false);
                return;
            }

            Game.Instance.StartCoroutine(OpenURL(cb));
        }

        private IEnumerator OpenURL(Action<bool> cb)
        {
            // The prior mute flags are saved so that only sounds that were on get muted and later
            // restored; for example, music that was already muted stays muted afterwards.
            bool bgmMuted = SoundManager.Instance.MuteMusic;
            bool sfxMuted = SoundManager.Instance.MuteSfx;
            
            if (bgmMuted == false) SoundManager.Instance.MuteMusic = true;
            if (sfxMuted == false) SoundManager.Instance.MuteSfx = true;
            _requestInProgress = true;

            UnityEngine.Application.OpenURL(_url);
            // The wait uses real time, so it lasts the full second even when the time scale is
            // zero. Success is reported after the wait whatever happened at the link.
            yield return new WaitForSecondsRealtime(1f);

            SoundManager.Instance.MuteMusic = bgmMuted;
            SoundManager.Instance.MuteSfx = sfxMuted;

            _requestInProgress = false;
            Product.Consume();
            if (cb != null)
                cb(true);
        }
    }
}
