/*
 * Animates a waiting indicator: each dot in Dots loops a hop of 15 units up and back down,
 * starting 0.1 s after the dot before it, so the hops ripple along the row. OnDestroy stops the
 * tweens and destroys the dots; the Color setter tints every dot.
 */
using Hive;
using Tween;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICustomWaitingIndicator : MonoBehaviourWrapper
{
  public List<Image> Dots;
  public Color _color = UnityEngine.Color.white;

  protected void Start()
  {
    transform.localPosition = Vector2.zero;
    float dis = 15;
    float time = 1f;
    float delay = 0.1f;

    for (int i = 0; i < Dots.Count; i++)
    {
      // Every cycle lasts 1.8 s whatever the delay (dot 0: 0.1+0.3+0.5+0.9; dot 2:
      // 0.3+0.3+0.5+0.7), so the dots keep their offsets.
      Dots[i].transform.RunTween(new RepeatForever(
        new Sequence(new Tween.TweenFiniteTime[]
        {
          new Delay(delay),
          new EaseBackOut(new PositionBy(0, dis, 0, 0.3f, Space.Self), 1.70158f),
          new EaseBounceOut(new PositionBy(0, -dis, 0, 0.5f, Space.Self)),
          new Delay(time - delay)
        })), TimeMode.UnscaledTime);
      delay += 0.1f;
    }
  }

  void OnDestroy()
  {
    if (Dots != null)
    {
      for (int i = 0; i < Dots.Count; i++)
      {
        Dots[i].transform.StopAllTweens ();
        Dots[i].gameObject.SafeDestroy();
      }
    }
  }

  public Color Color
  {
    get
    {
      return _color;
    }
    set
    {
      _color = value;

      if (Dots != null)
      {
        for (int i = 0; i < Dots.Count; i++)
        {
          Dots[i].color = _color;
        }
      }
    }
  }
}
