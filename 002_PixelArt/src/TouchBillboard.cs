/*
 * Each frame it resets world rotation and divides local scale by the world x scale, so the object
 * keeps a world size of 1 whatever its parent's scale.
 */
using UnityEngine;

public class TouchBillboard : MonoBehaviour
{
	void Update()
	{
		transform.rotation = Quaternion.identity;
		transform.localScale /= transform.lossyScale.x;
	}
}
