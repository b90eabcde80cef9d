/*
 * Publishes this object's forward direction each frame as the global shader vector _LightDir.
 */
using UnityEngine;

public class LightController : MonoBehaviour
{
    [SerializeField]
    private Light _light;

    private void Update()
    {
        Shader.SetGlobalVector("_LightDir", transform.forward);
    }
}
