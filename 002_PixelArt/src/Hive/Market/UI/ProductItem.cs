/*
 * Drives one shop button. It resolves its purchase by key from the shared collection and turns the
 * purchase's loading, price, owned state and buying into events that handlers subscribe to. One
 * frame after Start it reports the owned and loaded state and optionally loads. Get buys when the
 * purchase is loaded, or else loads instead. Update polls the owned state each frame, so grants
 * made elsewhere, such as a restore, still reach the handlers.
 */
using System.Collections;

using UnityEngine;

namespace Hive.Market.UI
{
    public class ProductItem : MonoBehaviour
    {
        public delegate void OnEventHandler();

        public delegate void OnStateHandler(bool value);

		public delegate void OnPriceChangedHandler(string value);
		
        public string Key;
        /// <summary>
        /// Filled only by the Purchase property; until then, the private getters below treat the
        /// item as missing.
        /// </summary>
        private Purchase _purchase;
        /// <summary>
        /// The last owned value sent to handlers; Update compares against it to detect changes.
        /// </summary>
        private bool _consumedValue;

        public bool LoadOnStart = true;
        public bool CallLoadInGet = true;
        
        public Purchase Purchase
        {
            get
            {
                if (_purchase == null)
                {
                    _purchase = PurchaseCollection.Instance.Find(Key);
                }

                return _purchase;
            }
        }

        public bool IsConsumed
        {
            // Reads the cached field, so it reports false until Purchase has been resolved,
            // normally by Load.
            get { return _purchase == null ? false : _purchase.IsConsumed; }
        }

        private bool IsLoaded
        {
            get { return _purchase == null ? false : _purchase.IsLoaded; }
        }

        private string Price
        {
	        get { return _purchase == null ? string.Empty : _purchase.Price; }
        }

        public event OnStateHandler OnConsumedStateChanged;

        private void ConsumedStateChanged()
        {
            _consumedValue = IsConsumed;
            if (OnConsumedStateChanged != null)
                OnConsumedStateChanged(_consumedValue);
        }

        public event OnStateHandler OnLoadedStateChanged;

        private void LoadedStateChanged()
        {
            if (OnLoadedStateChanged != null)
                OnLoadedStateChanged(IsLoaded);
        }

        public event OnEventHandler OnStartLoad;

        private void StartedLoad()
        {
            if (OnStartLoad != null)
                OnStartLoad();
        }

        public event OnEventHandler OnEndLoad;

        private void EndLoad()
        {
            if (OnEndLoad != null)
                OnEndLoad();
        }

        public event OnPriceChangedHandler OnPriceChanged;

        private void PriceChanged()
        {
            if (OnPriceChanged != null)
                OnPriceChanged(Price);
        }

        public event OnEventHandler OnStartGet;

        private void StartedGet()
        {
            if (OnStartGet != null)
                OnStartGet();
        }

        public event OnEventHandler OnSucceeded;

        private void Succeeded()
        {
            if (OnSucceeded != null)
                OnSucceeded();
        }

        public event OnEventHandler OnCancel;

        private void Cancel()
        {
            if (OnCancel != null)
                OnCancel();
        }

        public event OnEventHandler OnEndGet;

        private void EndGet()
        {
            if (OnEndGet != null)
                OnEndGet();
        }

        protected virtual void Start()
        {
            StartCoroutine(InitInNextFrame());
        }

        private void Update()
        {
            if (_consumedValue != IsConsumed)
            {
                ConsumedStateChanged();
            }
        }

        private IEnumerator InitInNextFrame()
        {
            // Waiting one frame lets every Start in the scene, including the handler group's,
            // subscribe before the first events fire.
            yield return null;
            ConsumedStateChanged();
            LoadedStateChanged();

            if (LoadOnStart)
            {
                Load();
            }
        }

        public void Load()
        {
            if (Purchase == null)
                return;

            StartedLoad();
            // Callback order matters: EndLoad comes before LoadedStateChanged, which
            // WaitingIndicatorPart relies on to keep its indicator after a failed load.
            _purchase.Load(() => {
                EndLoad();
                LoadedStateChanged();
                PriceChanged();
            });
        }

        public void Get()
        {
            // Nothing happens for an unknown key or once the product is owned.
            if (Purchase == null || IsConsumed == true)
                return;

            // A tap while not loaded only starts loading; the player must tap again to buy.
            if (IsLoaded == false)
            {
                Debug.Log("ProductItem->Get->NotLoaded->Load");
                if (CallLoadInGet)
                    Load();
                return;
            }

            StartedGet();
            Debug.Log("ProductItem->Get->started request");
            // EndGet always comes first, so the wait screen hides before the result events. The
            // owned state is pushed at the end rather than waiting for Update to notice it.
            _purchase.Get((result) => {
                Debug.Log("ProductItem->Get->Result:" + result);
                EndGet();
                if (result)
                {
                    Succeeded();
                    PriceChanged();
                }
                else
                {
                    Cancel();
                }
                ConsumedStateChanged();
            });
        }
    }
}
