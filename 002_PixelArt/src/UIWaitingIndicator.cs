/*
 * Animated waiting indicator made of a row of sprite dots that hop in turn. Create attaches it to
 * an owner object, and Start builds and tweens the dots as children. Color and LayerId apply to
 * the dots once they exist, and OnDestroy stops and removes them.
 */
using UnityEngine;

using Hive;

using Hive.RectGraphics;

using Tween;

public class UIWaitingIndicator : MonoBehaviourWrapper
{
    private TkSprite[] _dots;

    public tk2dSpriteCollectionData Collection;
    public string SpriteId;
    public int DotsCount = 3;

    /// <summary>
    /// Public so that it is serialized; the Color property also pushes changes to dots that already
    /// exist.
    /// </summary>
    public Color _color = Color.white;

    public static UIWaitingIndicator Create(GameObject owner, tk2dSpriteCollectionData collection, string spriteId)
    {
        // Without an owner, the indicator lives on a new GameObject at the scene root.
        if (owner == null)
            owner = new GameObject("WaitingIndicator");
        var ind = owner.AddComponent<UIWaitingIndicator>();
        ind.Collection = collection;
        ind.SpriteId = spriteId;
        return ind;
    }

    protected void Start()
    {
        // A zero or negative count falls back to three dots.
        if (DotsCount <= 0)
            DotsCount = 3;

        _dots = new TkSprite[DotsCount];

        var step = 28;
        var amp = 15f;
        var pauseBetweemAnimationCycles = 1f;
        var pauseBetweenDots = 0.1f;
        var initDelay = 0f;

        // Centres the row on the origin: with step 28 and 3 dots, the first x is -28*2/2 = -28,
        // giving dots at -28, 0 and 28.
        var p = new Vector3(-step * (DotsCount - 1) / 2, 0, 0);
        for (var i = 0; i < _dots.Length; i++)
        {
            var dot = new GameObject("dot").AddComponent<TkSprite>();
            dot.Collection = Collection;
            dot.SetSprite(SpriteId);
            dot.Color = _color;
            dot.gameObject.layer = this.gameObject.layer;
            var rt = dot.transform as RectTransform;

            rt.SetParent(transform);
            rt.sizeDelta = Vector2.one * 16;
            rt.localScale = new Vector3(1, 1, 1);
            rt.localPosition = p;
            _dots[i] = dot;
            p.x += step;

            // Each cycle lasts initDelay + 0.3 + 0.5 + (1 - initDelay) = 1.8 seconds for every
            // dot. The 0.1-second stagger set on the first cycle therefore holds forever, with
            // dots starting 0, 0.1 and 0.2 seconds apart.
            _dots[i].RunTween(new RepeatForever(
                new Sequence(
                    new Delay(initDelay),
                    new EaseBackOut(new PositionBy(0, amp, 0, 0.3f, Space.Self), 1.70158f),
                    new EaseBounceOut(new PositionBy(0, -amp, 0, 0.5f, Space.Self)),
                    new Delay(pauseBetweemAnimationCycles - initDelay))),
                TimeMode.Scaled);

            initDelay += pauseBetweenDots;                     
        }
    }

    /// <summary>
    /// The dots are separate objects under this transform, so they are stopped and destroyed
    /// explicitly when only this component goes away.
    /// </summary>
    private void OnDestroy()
    {
        if (_dots != null)
            for (int i = 0; i < _dots.Length; i++)
            {
                _dots[i].StopAllTweens();
                _dots[i].gameObject.SafeDestroy();
            }
    }

    public Color Color
    {
        set
        {
            // Before Start there are no dots yet; the stored color is applied when they are built.
            _color = value;
            if (_dots != null)
                for (int i = 0; i < _dots.Length; i++)
                    _dots[i].Color = _color;
        }
        get { return _color; }
    }

    public int LayerId
    {
        get { return gameObject.layer; }
        set
        {
            gameObject.layer = value;
            if (_dots != null)
                for (int i = 0; i < _dots.Length; i++)
                    _dots[i].gameObject.layer = value;
        }
    }
}
