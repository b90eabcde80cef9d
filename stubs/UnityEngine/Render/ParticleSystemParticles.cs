// Stand-in for Unity's ParticleSystem.Particle, GetParticles and SetParticles: the live particles (as
// many as particleCount) keep the position and velocity last given by SetParticles; a new one starts
// at rest at the system's position. Nothing is simulated, so nothing moves them by itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class ParticleSystem
    {
        private readonly List<Particle> _particles = new List<Particle>();

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
        }

        public int GetParticles(Particle[] particles)
        {
            int alive = particleCount;
            // All particles live equally long, so the ones that died are the oldest, at the front.
            if (_particles.Count > alive)
                _particles.RemoveRange(0, _particles.Count - alive);
            while (_particles.Count < alive)
                _particles.Add(new Particle { position = transform.position });
            int count = Mathf.Min(alive, particles.Length);
            for (int i = 0; i < count; i++)
                particles[i] = _particles[i];
            return count;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            for (int i = 0; i < size && i < _particles.Count; i++)
                _particles[i] = particles[i];
        }
    }
}
