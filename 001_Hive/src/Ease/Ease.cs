/*
 * Easing function signature: four float parameters in, one float out.
 */
namespace Ease
{
  public delegate float EaseDelegate(float t, float b, float c, float d);
}
