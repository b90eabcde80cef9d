/*
 * Counts frames per second of unscaled time and shows the count in a Text label; when fps is false
 * it counts fixed physics steps instead, sharing t and frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour
{
  public Text text;
  float t;
  int frames;
  public bool fps = true;

  void Update()
  {
    if (fps)
    {
      if (t < 1f)
      {
        t += Time.unscaledDeltaTime;
        frames += 1;

      }
      else
      {
        text.text = string.Format("{0} FPS", frames);
        frames = 0;

        // Subtracting one second instead of zeroing keeps the overshoot: t = 1.02 leaves 0.02 for
        // the next window.
        t--;
      }

    }
  }
  void FixedUpdate()
  {
    if (!fps)
    {
      if (t < 1f)
      {
        t += Time.fixedDeltaTime;
        frames += 1;

      }
      else
      {
        text.text = string.Format("{0} FUC", frames);
        frames = 0;

        t--;
      }

    }
  }
}
