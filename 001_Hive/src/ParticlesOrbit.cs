/*
 * Pulls the particles of the particle system on its object toward the centre of a collider: each
 * late update every live particle gains Strength units per second of speed toward it. While the
 * component is disabled the particles are left alone.
 */
using UnityEngine;

public class ParticlesOrbit : MonoBehaviour
{
    public Collider2D Collider;
    public float Strength = 20f;

    private ParticleSystem _system;
    private ParticleSystem.Particle[] _particles;

    private void LateUpdate()
    {
        if (Collider == null)
            return;
        if (_system == null)
            _system = GetComponent<ParticleSystem>();
        if (_system == null)
            return;

        var count = _system.particleCount;
        if (count == 0)
            return;
        if (_particles == null || _particles.Length < count)
            _particles = new ParticleSystem.Particle[count];

        count = _system.GetParticles(_particles);
        var center = Collider.bounds.center;
        var pull = Strength * Time.deltaTime;
        for (var i = 0; i < count; i++)
        {
            var particle = _particles[i];
            particle.velocity += (center - particle.position).normalized * pull;
            _particles[i] = particle;
        }
        _system.SetParticles(_particles, count);
    }
}
