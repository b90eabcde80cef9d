// Stand-in for Unity's ParticleSystem: nothing is simulated or drawn. The module settings are kept,
// play state follows the duration and loop flag, and particles given by Emit are counted until
// their start lifetime runs out (the emission module's own rate and bursts are not simulated).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class ParticleSystem : Component
    {
        private readonly List<float> _deaths = new List<float>();
        private bool _playing;
        private float _playStart;
        private MinMaxCurve _startSize = 1f;
        private MinMaxCurve _startRotation;
        private MinMaxCurve _startLifetime = 5f;
        private MinMaxGradient _startColor = Color.white;
        private float _duration = 5f;
        private bool _loop = true;
        private bool _limitVelocityEnabled;

        public uint randomSeed { get; set; }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public LimitVelocityOverLifetimeModule limitVelocityOverLifetime
        {
            get { return new LimitVelocityOverLifetimeModule(this); }
        }

        public int particleCount
        {
            get
            {
                _deaths.RemoveAll(t => t <= Time.time);
                return _deaths.Count;
            }
        }

        public bool isPlaying
        {
            get { return _playing && (_loop || Time.time < _playStart + _duration || particleCount > 0); }
        }

        public void Play(bool withChildren = true)
        {
            if (!_playing)
                _playStart = Time.time;
            _playing = true;
            ForChildren(withChildren, p => p.Play(false));
        }

        public void Stop(bool withChildren = true)
        {
            _playing = false;
            ForChildren(withChildren, p => p.Stop(false));
        }

        public void Clear(bool withChildren = true)
        {
            _deaths.Clear();
            ForChildren(withChildren, p => p.Clear(false));
        }

        public void Emit(int count)
        {
            // Every emitted particle lives exactly startLifetime.constantMax seconds. Unity picks
            // each lifetime between constantMin and constantMax, so a random range gives
            // longer-lived particles here than it would in Unity.
            for (int i = 0; i < count; i++)
                _deaths.Add(Time.time + _startLifetime.constantMax);
        }

        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            if (restart)
                _deaths.Clear();
            // Only particles from Emit age by t, by moving their death times back. Unity would
            // also run t seconds of emission, rates and bursts.
            for (int i = 0; i < _deaths.Count; i++)
                _deaths[i] -= t;
            _playStart = (restart ? Time.time : _playStart) - t;
            _playing = false;
            ForChildren(withChildren, p => p.Simulate(t, false, restart, fixedTimeStep));
        }

        private void ForChildren(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren)
                return;
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true))
                if (p != this)
                    action(p);
        }

        public struct MinMaxCurve
        {
            private float _min;
            private float _max;

            public MinMaxCurve(float constant)
            {
                _min = _max = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                _min = min;
                _max = max;
            }

            public float constant
            {
                get { return _max; }
                set { _min = _max = value; }
            }

            public float constantMin
            {
                get { return _min; }
                set { _min = value; }
            }

            public float constantMax
            {
                get { return _max; }
                set { _max = value; }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float duration { get { return _system._duration; } set { _system._duration = value; } }
            public bool loop { get { return _system._loop; } set { _system._loop = value; } }
            public MinMaxCurve startLifetime { get { return _system._startLifetime; } set { _system._startLifetime = value; } }
            public MinMaxCurve startSize { get { return _system._startSize; } set { _system._startSize = value; } }
            public MinMaxCurve startRotation { get { return _system._startRotation; } set { _system._startRotation = value; } }
            public MinMaxGradient startColor { get { return _system._startColor; } set { _system._startColor = value; } }
        }

        public struct LimitVelocityOverLifetimeModule
        {
            private readonly ParticleSystem _system;

            internal LimitVelocityOverLifetimeModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled { get { return _system._limitVelocityEnabled; } set { _system._limitVelocityEnabled = value; } }
        }
    }
}
