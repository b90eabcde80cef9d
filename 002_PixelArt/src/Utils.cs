/*
 * Returns the signed yaw difference in degrees between two rotations' forward directions, measured
 * in the XZ plane.
 */
using UnityEngine;

public static class Utils {
  public static float FullAngle(Quaternion first, Quaternion second) {
    var v1 = first * Vector3.forward;
    var v2 = second * Vector3.forward;
    float a1 = Mathf.Atan2(v1.x, v1.z) * Mathf.Rad2Deg;
    float a2 = Mathf.Atan2(v2.x, v2.z) * Mathf.Rad2Deg;
    // DeltaAngle wraps the difference into roughly ±180; for example, yaws of 170 and -170 give
    // 20, not -340.
    return Mathf.DeltaAngle (a1, a2);
  }
}
