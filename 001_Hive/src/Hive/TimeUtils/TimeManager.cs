/*
 * Smooths frame time. BaseTimeManager records Time.deltaTime each frame in a ring buffer sized to
 * the target frame rate. DeltaTime returns the buffer's average once the buffer has filled, and
 * the raw deltaTime before that. ModifiableTimeManager scales both durations by its own factor.
 */
using UnityEngine;

namespace Hive.TimeUtils {    
    using Singletons;
	
    public class BaseTimeManager: UnitySingleton<BaseTimeManager>, ITimeManager
	{
		private float[] _lastFrameTimes = new float[0];
		private int _counter;
		private float? _avgFrameTime;
		private int _initializationCounter;


	    protected override void Init(GameObject root) {
		    // A target of 60, or an unset target (-1), gives 60 slots, about one second of frames.
		    _lastFrameTimes = new float[UnityEngine.Application.targetFrameRate > 0 ? UnityEngine.Application.targetFrameRate : 60];
		    Update();
	    }


	    private void Update()
		{
			if (_lastFrameTimes.Length < 1)
				return;

			_counter++;
			// The counter advances before the write, so the first sample lands at index 1 and
			// wraps to 0 after the last slot.
			_counter = _counter % _lastFrameTimes.Length;
			_lastFrameTimes[_counter] = Time.deltaTime;
			
			float avg = 0f;
			for (var index = 0; index < _lastFrameTimes.Length; index++) {
				avg += _lastFrameTimes[index];
			}

			if (_initializationCounter < _lastFrameTimes.Length) {
				_initializationCounter++;
			}
			else {
				_avgFrameTime = avg / _lastFrameTimes.Length;
			}
		}

		public static float DeltaTime => Instance._avgFrameTime ?? Time.deltaTime;

		public static float FixedDeltaTime => Time.fixedDeltaTime;

		
		public float GetDeltaTime() {
			return DeltaTime;
		}

		public float GetFixedDeltaTime() {
			return FixedDeltaTime;
		}
	}
	
	public class ModifiableTimeManager : ITimeManager {
		public float TimeModifier = 1f;
		
		
		public float GetDeltaTime() {
		
			return BaseTimeManager.DeltaTime * TimeModifier;
		}

		public float GetFixedDeltaTime() {
			return BaseTimeManager.FixedDeltaTime * TimeModifier;
		}
	}
}
