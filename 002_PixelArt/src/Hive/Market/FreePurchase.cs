/*
 * FreePurchase stands in for a real store purchase whose price shows as "free" once loaded and
 * which grants its product at no cost. Load and Get can each either finish at once or after a
 * random real-time delay, depending on the constructor flags. Both delayed paths run as coroutines
 * on Game.Instance, so the callbacks arrive on later frames. Consuming the product is the only
 * effect of a successful Get.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Hive.Market
{
    public class FreePurchase : Purchase
    {
        private bool _loadWaiting;
        private bool _getWaiting;

        /// <summary>
        /// Set by Load; until then Price is an empty string.
        /// </summary>
        private bool _loaded;

        public FreePurchase(string key, Product product, bool loadWaiting = true, bool getWaiting = true) : base(key, product)
        {
            _loadWaiting = loadWaiting;
            _getWaiting = getWaiting;
        }

        public override string Price { get { return _loaded ? "free" : string.Empty; } }

        public override void Load(Action cb)
        {
            // Without load waiting, the callback runs synchronously inside Load.
            if(!_loadWaiting)
            {
                _loaded = true;
                if (cb != null)
                    cb();
                return;
            }

            Game.Instance.StartCoroutine(RandomDelay(() =>
            {
                _loaded = true;

                if (cb != null)
                    cb();
            }));
        }

        public override void Get(Action<bool> cb)
        {
            // Without get waiting, the product is consumed straight away, without the IsConsumed
            // check used on the delayed path.
            if(!_getWaiting)
            {
                Consume(cb);
                return;
            }

            // On the delayed path an already consumed product reports false at once and nothing is
            // consumed.
            if (!Product.IsConsumed)
            {
                Game.Instance.StartCoroutine(RandomDelay(() =>
                {
                    Consume(cb);
                }));
            }
            else
            {
                if (cb != null)
                    cb(false);
            }
        }

        private void Consume(Action<bool> cb)
        {
            Product.Consume();

            if (cb != null)
                cb(true);
        }

        /// <summary>
        /// Waits 2 seconds plus twice the value from Help.Random.NextDouble, so 0.5 gives 3
        /// seconds; WaitForSecondsRealtime keeps counting even when Time.timeScale is 0. A null
        /// callback ends the coroutine with no wait.
        /// </summary>
        protected IEnumerator RandomDelay(Action callback)
        {
            if (callback != null)
            {
                yield return new WaitForSecondsRealtime(2f + (float)Help.Random.NextDouble() * 2f);
                callback();
            }
        }
    }
}
