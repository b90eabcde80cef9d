/*
 * Base show/hide state for a component: it starts shown, keeps an optional 2D collider enabled
 * only while shown, and refuses a change that is already in effect or overlaps a running
 * transition. Subclasses run a tween after the base accepts and keep it in _tween, which marks a
 * transition in progress until they clear it.
 */
using UnityEngine;
using Tween;

public class ShowHideControl : MonoBehaviour {

    public Tween.ITarget Target;
    public Collider2D Collider;

    /// <summary>
    /// Non-null while a transition runs; subclasses set it and clear it when their tween ends.
    /// </summary>
    protected Tween.TweenFiniteTime _tween;
    private bool _showed = true;

    protected virtual void Awake()
    {
        if(Collider == null)
        {
            Collider = GetComponent<Collider2D>();
        }
    }

    private bool IsProcessTransition
    {
        get { return _tween != null; }
    }

    private void StopTransition()
    {
        if (!IsProcessTransition)
        {
            return;
        }
        Target.StopTween(_tween);
        _tween = null;
    }

    private bool ColliderEnabled
    {
        get
        {
            return Collider == null ? false : Collider.enabled;
        }
        set
        {
            if (Collider != null)
            {
                Collider.enabled = value;
            }
        }
    }

    public virtual bool Show(bool force = false)
    {
        if(_showed)
        {
            return false;
        }

        // With force a running tween is stopped and the change goes ahead; otherwise the call
        // returns false and changes nothing.
        if (IsProcessTransition)
        {
            if (force)
            {
                StopTransition();
            }
            else
            {
                return false;
            }
        }
        _showed = true;
        ColliderEnabled = true;
        return true;
    }

    public virtual bool Hide(bool force = false)
    {
        if (!_showed)
        {
            return false;
        }

        if (IsProcessTransition)
        {
            if (force)
            {
                StopTransition();
            }
            else
            {
                return false;
            }
        }
        _showed = false;
        ColliderEnabled = false;
        return true;
    }
}
