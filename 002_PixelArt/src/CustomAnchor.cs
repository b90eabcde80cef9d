/*
 * Reparents this object under _root on start and zeroes its local position.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomAnchor : MonoBehaviour
{
	[SerializeField]
	private Transform _root;

	void Start()
	{
		transform.SetParent(_root);
		transform.localPosition = Vector3.zero;
	}
}
