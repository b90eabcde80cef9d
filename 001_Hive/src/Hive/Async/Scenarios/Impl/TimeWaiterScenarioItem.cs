using System.Collections;
using Hive.Helpers;
using Hive.TimeUtils;

namespace Hive.Async.Scenarios.Impl
{
	public class TimeWaiterScenarioItem : IAsyncScenarioItem, ITimeDependent, IAsyncOperation
	{
		private AsyncScenarioItemState _state;
		private float _duration;
		private IEnumerator _coroutine;

		public ITimeManager TimeManager { get; set; }

		public TimeWaiterScenarioItem(float waiterDuration, ITimeManager timeManager = null)
		{
			this._duration = waiterDuration;
			this.TimeManager = timeManager ?? BaseTimeManager.Instance;
			this._state = AsyncScenarioItemState.Initialized;
		}

		/// <summary>
		/// Starts the timer.
		/// </summary>
		public void Play()
		{
			if (_state != AsyncScenarioItemState.Initialized)
				return;

			_state = AsyncScenarioItemState.Playing;
			HiveFoundation.Instance.StartCoroutine(_coroutine = TimerCoroutine());
		}

		/// <summary>
		/// Stops the timer and marks the item complete.
		/// </summary>
		public void Stop()
		{
			if (null != _coroutine && null != HiveFoundation.Instance)
				HiveFoundation.Instance.StopCoroutine(_coroutine);

			_state = AsyncScenarioItemState.Complete;
		}

		/// <summary>
		/// Sets pause.
		/// </summary>
		/// <param name='pause'>
		/// Pause.
		/// </param>
		public void SetPause(bool pause)
		{
			if (pause) {
				if (_state == AsyncScenarioItemState.Playing)
					_state = AsyncScenarioItemState.Paused;
			} else {
				if (_state == AsyncScenarioItemState.Paused)
					_state = AsyncScenarioItemState.Playing;
			}
		}

		/// <summary>
		/// Determines whether this instance is complete.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance is complete; otherwise, <c>false</c>.
		/// </returns>
		public bool IsComplete()
		{
			return AsyncScenarioItemState.Complete == _state;
		}

		private IEnumerator TimerCoroutine()
		{
			float localTimeout = _duration;
			while (localTimeout > 0f) {
				yield return null;
				if (_state == AsyncScenarioItemState.Playing) {
					localTimeout -= TimeManager.GetDeltaTime();
				}
			}
			Stop();
		}
	}
}
