/*
 * Runs an ISimulator over a fixed duration as a pausable scenario item, driven by a coroutine on
 * HiveFoundation. Play creates the simulator from the provider and starts ProcessSimulate. Each
 * unpaused frame adds the time manager's delta to the elapsed time and simulates at that time,
 * clamped to the duration. Stop, called from outside or when time runs out, marks the item
 * complete and halts the coroutine.
 */
using System;
using System.Collections;
using Hive.Simulators;
using Hive.Singletons;
using Hive.TimeUtils;
using UnityEngine;

namespace Hive.Async.Scenarios.Impl
{
    public class SimulatorScenarioItem : IAsyncScenarioItem, Hive.TimeUtils.ITimeDependent
    {
        private ITimeManager _timeManager;
        
        private readonly Func<ISimulator> _simulatorProvider;

        private readonly float _duration;

        private ISimulator _simulator;

        private float _curTime;

        private AsyncScenarioItemState _state = AsyncScenarioItemState.Initialized;

        private IEnumerator _processSimulateInvoke;

        public SimulatorScenarioItem(Func<ISimulator> simulatorProvider, float duration, ITimeManager timeManager = null)
        {
            // A null time manager falls back to the BaseTimeManager singleton.
            _timeManager = timeManager == null ? UnitySingleton<BaseTimeManager>.Instance : timeManager;
            _simulatorProvider = simulatorProvider;
            _duration = duration;
            _state = AsyncScenarioItemState.Initialized;
        }

        public ITimeManager TimeManager
        {
            get { return _timeManager; }
            set { _timeManager = value; }
        }

        public virtual void Play()
        {
            // Only an Initialized item starts. Repeated Play calls, and Play after Stop, do
            // nothing.
            if(_state == AsyncScenarioItemState.Initialized)
            {
                _simulator = _simulatorProvider();
                _state = AsyncScenarioItemState.Playing;
                HiveFoundation.Instance.StartCoroutine(_processSimulateInvoke = ProcessSimulate());
            }
        }

        public virtual void SetPause(bool pause)
        {
            if(pause)
            {
                if(_state == AsyncScenarioItemState.Playing)
                    _state = AsyncScenarioItemState.Paused;
            }
            else
            {
                if(_state == AsyncScenarioItemState.Paused)
                    _state = AsyncScenarioItemState.Playing;
            }
        }

        public virtual void Stop()
        {
            _state = AsyncScenarioItemState.Complete;
            // Both values are checked, so Stop works before Play and when HiveFoundation.Instance
            // is null.
            if(null != HiveFoundation.Instance && null != _processSimulateInvoke)
            {
                HiveFoundation.Instance.StopCoroutine(_processSimulateInvoke);
            }
            _processSimulateInvoke = null;
        }

        public bool IsComplete()
        {
            return AsyncScenarioItemState.Complete == _state;
        }

        protected virtual IEnumerator ProcessSimulate()
        {
            _curTime = 0;
            while(AsyncScenarioItemState.Complete != _state)
            {
                // While paused, the loop yields without adding delta time, so paused frames do not
                // count toward the duration.
                if(_state != AsyncScenarioItemState.Paused)
                {
                    _curTime += TimeManager.GetDeltaTime();
                    // Example: with duration 1 and deltas of 0.4, the item simulates at 0.4 and
                    // 0.8. Then 1.2 is clamped to Simulate(1) and the item stops. With duration 0,
                    // the first frame ends it.
                    if(_curTime >= _duration)
                    {
                        _simulator.Simulate(_duration);
                        Stop();
                    }
                    else
                    {
                        _simulator.Simulate(_curTime);
                    }
                }
                yield return null;
            }
        }
    }
}
