/*
 * Spawns a burst of particles from a prefab and, after a one-second pause, lets an orbit component
 * act on them toward a collider placed under a target transform. It raises a callback for each
 * particle collision and another when the puff is destroyed. Invoke configures everything right
 * after instantiation; Update emits once, counts down the pause, then enables gravitation.
 */
using System;
using UnityEngine;

public class GoodiesPuff : MonoBehaviour
{
	public ParticleSystem ParticleSystem;
	public ParticlesOrbit Gravitation;
	public BoxCollider2D GravityMarker;

	float _gravityPause = 1f;
	int _count;
	Action _onCollision;
	Action _onCompleted;
	bool _ready;

	public static void Invoke(Vector3 from, Transform to, int quantity, Action onCollision, Material goody, float particleSize, Vector2 catcherSize, Action onCompleted,
    float gravityPover = 20, float systemScale = 1f, Vector2 rotationRange = default(Vector2))
	{
		var puff = Instantiate(Resources.Load<GoodiesPuff>("GoodiesPuff"));
		puff.transform.position = from.Translate(0, 0, -10f);

        // The marker is reparented under the target and sized as the catcher. Because it no longer
        // belongs to the puff's hierarchy, OnDestroy destroys it explicitly.
        puff.GravityMarker.transform.parent = to;
		puff.GravityMarker.transform.localPosition = new Vector3(0, 0, -10f);
		puff.GravityMarker.size = catcherSize;

        puff.transform.localScale = new Vector3(systemScale, systemScale, systemScale);
		puff.ParticleSystem.GetComponent<ParticleSystemRenderer>().material = goody;
		var main = puff.ParticleSystem.main;
		main.startSize = particleSize;
		main.startRotation = new ParticleSystem.MinMaxCurve(rotationRange.x * Mathf.Deg2Rad, rotationRange.y * Mathf.Deg2Rad);
		puff.ParticleSystem.randomSeed = (uint)Help.Random.Next(int.MinValue, int.MaxValue);
		puff.ParticleSystem.Simulate(0f, true, true);
		puff.Gravitation.Strength = gravityPover;
		puff._count = quantity;
		puff._onCollision = onCollision;
		puff._onCompleted = onCompleted;
		puff.Gravitation.enabled = false;
	}

	void Update()
	{
		if (_ready)
		{
			return;
		}

		// Emits the requested quantity once, on the first Update, then zeroes the count.
		if (_count > 0)
		{
			ParticleSystem.Emit(_count);
			_count = 0;
		}

		if (_gravityPause > 0)
		{
			_gravityPause -= Time.deltaTime;
		}
		else
		{
			Gravitation.enabled = true;

			var lvm = ParticleSystem.limitVelocityOverLifetime;
			lvm.enabled = false;

			_ready = true;
		}
	}

	void OnParticleCollision(GameObject other)
	{
		if (_onCollision != null)
		{
			_onCollision();
		}
	}

	void OnDestroy()
	{
		if (GravityMarker != null)
		{
			Destroy(GravityMarker.gameObject);
		}

		if (_onCompleted != null)
		{
			_onCompleted ();
		}
	}
}
