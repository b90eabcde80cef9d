/*
 * Destroys its GameObject after its particle system has emitted and all particles have died, plus
 * DestroyDelay more seconds, and invokes OnDestroy just before.
 */
using System;

#pragma warning disable 0649

using UnityEngine;

[AddComponentMenu("Hive/ParticleHelper")]
[DisallowMultipleComponent]
public class ParticleHelper : MonoBehaviour
{
    public tk2dBaseSprite Sprite;
    public ParticleSystem System;
    public float DestroyDelay;

    private bool wasFired;

    public Action OnDestroy;

    private void LateUpdate()
    {
        if (System == null)
        {
            System = gameObject.GetComponent<ParticleSystem>();
        }
        if (System != null)
        {
            if (System.particleCount > 0)
            {
                wasFired = true;
                return;
            }
			// Waits while nothing has been emitted yet. If the object has no ParticleSystem at
			// all, these checks are skipped and the countdown starts at once.
			if(!wasFired)
			{
				return;
			}
		}

        if(DestroyDelay > 0)
        {
            DestroyDelay -= Time.deltaTime;
            return;
        }

        if (OnDestroy != null)
        { 
            OnDestroy.Invoke();
        }
        Destroy(gameObject);
    }
}
