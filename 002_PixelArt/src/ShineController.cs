/*
 * Spins two ray layers around z at their own rates, in degrees per second.
 */
using UnityEngine;

public class ShineController : MonoBehaviour 
{
    public Transform RaysLayer1;
    public Transform RaysLayer2;

    public float RotationSpeed1 = 1f;
    public float RotationSpeed2 = 1f;

    public void Update()
    {
        RaysLayer1.transform.Rotate(0, 0, RotationSpeed1 * Time.deltaTime);
        RaysLayer2.transform.Rotate(0, 0, RotationSpeed2 * Time.deltaTime);
    }
}
