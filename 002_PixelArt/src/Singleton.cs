/*
 * Scene singleton base. Instance falls back to FindObjectOfType when empty. Awake claims the slot
 * and logs if another object already holds it. OnDestroy clears the slot, so IsCreated searches
 * the scene again while none exists.
 */
using UnityEngine;
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
			}

			return _instance;
		}
	}

	public static bool IsCreated
	{
		get { return Instance != null; }
	}

	protected virtual void Awake()
	{
		if ((_instance != null) && (_instance != this as T))
			Debug.LogErrorFormat("Error. Only one {0} object can be created.", typeof(T));
		_instance = this as T;
	}

	protected virtual void OnDestroy()
	{
		_instance = null;
	}
}
