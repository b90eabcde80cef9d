/*
 * Base for tweens that drive a list of value providers. It holds the providers with nulls removed,
 * the simulate function and the duration, and leaves per-step value updates to subclasses.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Hive.ValueProviders;

namespace Hive.Simulators
{
    public abstract class TweenSimulator<TValue> : ISimulator
    {
        protected readonly ReadOnlyCollection<IValueProvider<TValue>> _providers;
        protected readonly ISimulateFunction _function;
        protected readonly float _duration;

        protected TweenSimulator(IList<IValueProvider<TValue>> providersList, ISimulateFunction function, float duration)
        {
            for (var i = 0; i < providersList.Count; ++i) {
                if (providersList[i] == null) {
                    // Removal happens in the caller's own list, which must therefore support
                    // RemoveAt. Decrementing i re-checks the entry that moved into this slot.
                    providersList.RemoveAt(i);
                    --i;
                }
            }

            _providers = new ReadOnlyCollection<IValueProvider<TValue>>(providersList);
            _function = function;
            _duration = duration;
        }

        public abstract void Simulate(float time);
    }
}
