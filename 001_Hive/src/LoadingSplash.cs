/*
 * Splash object that Show activates and Destroy removes after a delay, using DestroyingDelay when
 * the given delay is negative.
 */
using UnityEngine;


public class LoadingSplash : MonoBehaviour
{
	public float DestroyingDelay;

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Destroy(float dalayTime = -1)
    {
		if(dalayTime < 0)
		{
			dalayTime = DestroyingDelay;
		}

		Destroy(gameObject, dalayTime);
    }
}
