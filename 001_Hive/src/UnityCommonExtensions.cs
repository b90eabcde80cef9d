/*
 * Small Unity helpers: find a component that lives in a given scene, stretch a RectTransform over
 * its parent, and destroy an object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class UnityCommonExtensions
{
	public static T GetRootComponent<T>(this Scene scene) where T : MonoBehaviour
	{
		// An unloaded scene always yields null.
		if (scene.isLoaded) {
			var list = Object.FindObjectsOfType<T>();
			foreach (var item in list) {
				if (item.gameObject.scene == scene)
					return item;
			}

			// The first search covers only active objects, so this fallback also finds inactive
			// ones; the first match in the scene is returned.
			list = Resources.FindObjectsOfTypeAll<T>();
			foreach (var item in list) {
				if (item.gameObject.scene == scene)
					return item;
			}
		}
		return null;
	}
	
	public static void FillParent(this Transform transform)
	{
		// Plain Transforms are left untouched.
		RectTransform rectTransform = transform as RectTransform;
		if (rectTransform != null) {
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = new Vector2 (1, 1);
			rectTransform.offsetMax = Vector2.zero;
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.localScale = new Vector3(1, 1, 1);
		}
	}

	public static void SafeDestroy(this Object o)
	{
		Object.Destroy(o);
	}
}
