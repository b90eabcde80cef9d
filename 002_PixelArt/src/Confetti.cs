/*
 * Plays a confetti burst as three firework pops. Between pops the emitter is moved left-down, then
 * right, then left-up, and each pop plays a sound and a haptic tap. The callback runs about delay
 * + 2.3 s after the call.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class Confetti : Singleton<Confetti>
{
	bool _started;
	ParticleSystem _system;
	[SerializeField] float _dispersionMultipler = 1f;
	
	public void Explode(float delay = 0f, Action ended = null)
	{
		// While a burst is running, further calls are ignored and their callbacks never run.
		if(_started) return;
		
		_system = gameObject.GetComponent<ParticleSystem>();
		if(_system == null) return;
		
		_started = true;
		StartCoroutine(ExplodeInner(delay, ended));
	}

	IEnumerator ExplodeInner(float delay, Action ended)
	{
		yield return new WaitForSeconds(delay);

		_system.Play();
		PlayFireworksFx();
		yield return new WaitForSeconds(0.1f);
		// With a multiplier of 1 the three moves are (-150,-90), (+300,+20) and (-150,+70). They
		// add up to zero, so the emitter ends where it started.
		transform.Translate(-1.5f * 100 * _dispersionMultipler, -0.9f * 100 * _dispersionMultipler, 0);

		yield return new WaitForSeconds(0.5f);
		
		PlayFireworksFx();
		yield return new WaitForSeconds(0.1f);
		transform.Translate(3 * 100 * _dispersionMultipler, 0.2f * 100 * _dispersionMultipler, 0);
		
		yield return new WaitForSeconds(0.5f);
		
		PlayFireworksFx();
		yield return new WaitForSeconds(0.1f);
		transform.Translate(-1.5f * 100 * _dispersionMultipler, 0.7f * 100 * _dispersionMultipler, 0);

		yield return new WaitForSeconds(1f);
		
		if(ended != null) ended();
		
		// Cleared only after the callback, so a new burst started from inside the callback is
		// still ignored.
		_started = false;
	}

	void PlayFireworksFx()
	{
		SoundManager.Instance.PlaySfx("Audio/Sound/pixel_art_fireworks_03", false);
		PixelArt.GameState.Instance.DoTaptic();
	}
}
