/*
 * Each time it is enabled, snaps this object's world position to _anchor's.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class FollowAnchor : MonoBehaviour
{
	[SerializeField]
	private Transform _anchor;

	void OnEnable()
	{
		transform.position = _anchor.position;
	}
}
