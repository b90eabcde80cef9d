/*
 * Drives a paged scroller: the Content rect moves along one axis in steps of PageSize, which is
 * the width, or the height when vertical, of this RectTransform. Drag events from a TouchScript
 * TransformGesture, hooked in Rebuild, move Content directly. When the drag ends, the
 * MoveToNearestAnchor coroutine picks a target page from drag distance and speed and eases Content
 * there. Public calls jump (SwitchToPage), glide by coroutine (SoftSwitchToPage) or tween
 * (PlaySwitchTo) to a one-based page number, all clamped to the offset range that Rebuild sets.
 * Update watches the position and raises OnChangePageInProcess when the nearest page changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TouchScript.Gestures;
using TouchScript.Gestures.Base;
using Tween;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class PageScroll : MonoBehaviour
{
    private RectTransform _rt;

    /// <summary>
    /// Caches the RectTransform cast on first use.
    /// </summary>
    private RectTransform RectTrm => _rt != null ? _rt : (_rt = transform as RectTransform);

    public float PageSize => IsVertical ? RectTrm.rect.height : RectTrm.rect.width;

    /// <summary>
    /// Number of pages; Rebuild uses it to size the scroll range.
    /// </summary>
    public int PageCount = 1;
    /// <summary>
    /// One-based page shown after Rebuild; values below 2 leave Content where it is.
    /// </summary>
    public int StartedPage = 1;
    public CanvasScaler CanvasScaler;
    public RectTransform Content;
    public bool Inertion;
    public bool SwipesEnabled;
    public bool IsVertical;
    public bool IsInverted;
    /// <summary>
    /// Multiplier applied to each drag delta before it moves Content.
    /// </summary>
    public float OffsetKoef = 1f;

    public string SwitchedPageSfx;
    
    public UnityEvent OnPageSwitched;
    
    /// <summary>
    /// Scroll range for ContentAnchoredPosition, set by Rebuild; drags past it are damped, and
    /// settle and switch targets are clamped into it.
    /// </summary>
    private float _maxStartAxisOffset;
    private float _maxEndAxisOffset;

    private float ContentSize => IsVertical ? Content.rect.height : Content.rect.width;
    private float ContentAnchoredPosition
    {
        get => GetAxisValue(Content.anchoredPosition);
        set
        {
            // Writes only on change; the cross-axis coordinate is reset to zero in both branches.
            if (ContentAnchoredPosition != value)
            {
                if (IsVertical)
                {
                    Content.anchoredPosition = new Vector2(0, value);
                }
                else
                {
                    Content.anchoredPosition = new Vector2(value, 0);
                }
            }
        }
    }

    private float ContentPivot
    {
        get => GetAxisValue(Content.pivot);
        set
        {
            if (ContentPivot != value)
            {
                if (IsVertical)
                {
                    Content.pivot = new Vector2(Content.pivot.x, value);
                }
                else
                {
                    Content.pivot = new Vector2(value, Content.pivot.y);
                }
            }
        }
    }

    private Vector2 Direction => IsVertical ? Vector2.down : Vector2.right;

    /// <summary>
    /// Reference resolution along the scroll axis; MoveToNearestAnchor uses it as a speed
    /// threshold, in units per second, for a quick swipe.
    /// </summary>
    private float CanvasReferenceResolution => GetAxisValue(CanvasScaler.referenceResolution);

    private float GetAxisValue(Vector2 v) => IsVertical ? v.y : v.x;

    /// <summary>
    /// Page estimate updated while dragging; a change from the previous value raises
    /// OnPageSwitched.
    /// </summary>
    private int _pageIndex;
    private int _previousPageIndex;
    /// <summary>
    /// Holds the drag start timestamp until OnTransformCompleted turns it into the drag duration in
    /// seconds.
    /// </summary>
    private float _swipeTime;
    /// <summary>
    /// Content position when the drag began; the settle target is measured from it.
    /// </summary>
    private float _startPosition;
    private float _targetPosition;

    /// <summary>
    /// True while MoveToNearestAnchor runs; drag moves are ignored then, and a new drag start
    /// cancels the settle.
    /// </summary>
    private bool moveToNearestAnchorStarted;

    void Start() => Rebuild();

    /// <summary>
    /// Needs CanvasScaler and Content; if either is missing it warns and returns without hooking
    /// the gesture or setting the range. Handlers are removed before being added, so repeated calls
    /// do not subscribe twice.
    /// </summary>
    public void Rebuild()
    {
        if (CanvasScaler == null)
        {
            Debug.LogWarning("Set CanvasScaler component");
            return;
        }

        if (Content == null)
        {
            Debug.LogWarning("Set content transform");
            return;
        }
        
        var transformGesture = GetComponent<TransformGesture>();
        if (transformGesture != null)
        {
            transformGesture.Type = TransformGesture.TransformType.Translation;
            transformGesture.TransformStarted -= OnTransformStarted;
            transformGesture.Transformed -= OnTransformed;
            transformGesture.TransformCompleted -= OnTransformCompleted;
            transformGesture.TransformStarted += OnTransformStarted;
            transformGesture.Transformed += OnTransformed;
            transformGesture.TransformCompleted += OnTransformCompleted;
        }

        // Inverted content scrolls toward positive offsets; e.g. PageCount 3 and PageSize 500 give
        // 0..1000 when inverted and -1000..0 otherwise.
        if (IsInverted)
        {
            _maxEndAxisOffset = (PageCount - 1) * PageSize;
            _maxStartAxisOffset = 0;
        }
        else
        {
            _maxEndAxisOffset = 0;
            _maxStartAxisOffset = -(PageCount - 1) * PageSize;
        }

        // Zero-based index from the one-based StartedPage, floored at 0; e.g. StartedPage 3 gives
        // index 2 and an immediate jump to page 3.
        _pageIndex = _previousPageIndex = StartedPage - 1 < 0 ? 0 : StartedPage - 1;
        if (StartedPage > 1)
        {
            SwitchToPage(StartedPage);
        }
        else
        {
            OnPageSwitched.Invoke();
        }
    }

    private void OnTransformStarted(object sender, EventArgs args)
    {
        // Snaps Content to the running settle target before stopping it, so the new drag starts
        // from a page position; StopAllCoroutines also stops any MoveToPage glide.
        if (moveToNearestAnchorStarted)
        {
            ContentAnchoredPosition = _targetPosition;
            StopAllCoroutines();
            moveToNearestAnchorStarted = false;
            _swipeTime = Time.realtimeSinceStartup;
            _startPosition = ContentAnchoredPosition;
        }
        else
        {
            _swipeTime = Time.realtimeSinceStartup;
            _startPosition = ContentAnchoredPosition;
        }
    }

    private void OnTransformed(object sender, EventArgs args)
    {
        if (!moveToNearestAnchorStarted)
        {
            var transformGesture = sender as TransformGesture;
            float value = IsVertical ? transformGesture.DeltaPosition.y : transformGesture.DeltaPosition.x;
            value *= OffsetKoef;

            var pos = ContentAnchoredPosition;
            // Outside the range, each movement is cut to one eighth, giving a rubber-band
            // resistance.
            if (pos > _maxEndAxisOffset || pos < _maxStartAxisOffset)
            {
                value /= 8f;
            }
            
            ContentAnchoredPosition += value;
            // Page estimate: the integer part of position / PageSize, plus one when the remainder
            // passes half a page; e.g. inverted at 760 with PageSize 500, 1 plus 1 for the 260
            // remainder gives 2.
            _pageIndex = (int)(ContentAnchoredPosition / PageSize);
            if ((ContentAnchoredPosition % PageSize) > PageSize * 0.5f)
            {
                _pageIndex++;
            }
            if (_pageIndex != _previousPageIndex)
            {
                OnPageSwitched.Invoke();
                _previousPageIndex = _pageIndex;
            }
        }
    }

    private void OnTransformCompleted(object sender, EventArgs args)
    {
        if (!moveToNearestAnchorStarted)
        {
            // Converts the stored start timestamp into the drag duration, which
            // MoveToNearestAnchor divides by.
            _swipeTime = Time.realtimeSinceStartup - _swipeTime;
            StartCoroutine(MoveToNearestAnchor());
        }
    }

    /// <summary>
    /// Chooses a whole-page offset from the drag, clamps the target into range, then eases Content
    /// there frame by frame before raising OnPageSwitched. Example with PageSize 500 and no inertia
    /// or swipes: starting at -500, a drag of -260 gives -0.52, past -0.4, so the target is -1000.
    /// </summary>
    private IEnumerator MoveToNearestAnchor()
    {
        moveToNearestAnchorStarted = true;

        var dragOffset = ContentAnchoredPosition - _startPosition;
        var dragSpeed = dragOffset / _swipeTime;
        

        var normalizedDragOffset = dragOffset / PageSize;
        if (Inertion)
        {
            // Inertia adds a tenth of a second's travel at the drag speed, measured in pages.
            normalizedDragOffset += dragSpeed / PageSize * 0.1f;
        }

        // A short drag still counts as one page when its speed exceeds the reference resolution
        // per second.
        if (SwipesEnabled && Mathf.Abs(normalizedDragOffset) < 0.4f)
        {
            normalizedDragOffset += Mathf.Abs(dragSpeed) > CanvasReferenceResolution ? Mathf.Sign(dragSpeed) : 0;
        }

        float dragIndex = 0;
        // Whole pages beyond the first are peeled off while the offset is at least 1.6; e.g. 2.7
        // becomes 1.7 and then 0.7 with dragIndex 2, and 0.7 > 0.4 makes it 3.
        while (Mathf.Abs(normalizedDragOffset) >= 1.6f)
        {
            normalizedDragOffset -= Mathf.Sign(normalizedDragOffset);
            dragIndex += (int)Mathf.Sign(normalizedDragOffset);
        }

        _targetPosition = _startPosition;

        // The remainder counts as a page only beyond plus or minus 0.4, so small drags return to
        // the start page.
        if (normalizedDragOffset > 0f)
        {
            if (normalizedDragOffset > 0.4f)
            {
                dragIndex++;
            }
        }
        else if (normalizedDragOffset < 0f)
        {
            if (normalizedDragOffset < -0.4f)
            {
                dragIndex--;
            }
        }

        _targetPosition += PageSize * dragIndex;
        _targetPosition = Mathf.Clamp(_targetPosition, _maxStartAxisOffset, _maxEndAxisOffset);
        
        // t grows by unscaledDeltaTime times speed each frame until it is clamped to 1. Each step
        // lerps from the current position, so the motion slows near the target and lands on it
        // when t reaches 1. With Inertion, speed falls from 8 toward 0.1 as t grows.
        var t = Time.unscaledDeltaTime;
        var speed = 8f;
        while (t != 1)
        {
            yield return null;
            if (Inertion)
            {
                speed = Mathf.Lerp(8f, 0.1f, t);
            }
            t += Time.unscaledDeltaTime * speed;
            if (t > 1f)
            {
                t = 1;
            }
            ContentAnchoredPosition = Mathf.Lerp(ContentAnchoredPosition, _targetPosition, t);
        }
        OnPageSwitched.Invoke();
        moveToNearestAnchorStarted = false;
    }

    /// <summary>
    /// Moves Content linearly from where it is to newPosition, with t advancing by speed divided by
    /// the page distance, so each page takes about 1/speed seconds (50 ms at the default 20). Both
    /// page events fire on every frame of the move, and a zero distance ends the loop at once.
    /// </summary>
    private IEnumerator MoveToPage(float newPosition, float speed = 20f)
    {
        var startPosition = ContentAnchoredPosition;
        var pagesToSwitch = Mathf.Abs(startPosition - newPosition) / PageSize;
        float t = 0;
        while (ContentAnchoredPosition != newPosition && t < 1f)
        {
            yield return null;
            t += Time.unscaledDeltaTime / pagesToSwitch * speed;
            if (t > 1f)
            {
                t = 1;
            }
            ContentAnchoredPosition = Mathf.Lerp(startPosition, newPosition, t);
            OnPageSwitched.Invoke();
            OnChangePageInProcess.Invoke();
        }
    }
    
    public int CurrentPageNumber
    {
        get
        {
            // Negated so that the non-inverted range maps to positive pages; e.g. -760 with
            // PageSize 500 gives integer part 1 plus 1, and the 260 remainder over half a page
            // makes 3.
            var position = -Mathf.Clamp(ContentAnchoredPosition, _maxStartAxisOffset, _maxEndAxisOffset);
            var pageIndex = (int) (position / PageSize) + 1;
            if (position % PageSize > PageSize * 0.5f)
            {
                pageIndex++;
            }
            
            return pageIndex;
        }
    }

    [ContextMenu("DebugRun")]
    private void DebugRun()
    {
    }

    /// <summary>
    /// Runs a tween sequence on Content that eases toward the clamped position of one-based page
    /// value and then invokes cb.
    /// </summary>
    public void PlaySwitchTo(int value, Action cb)
    {
        var position = Mathf.Clamp(-PageSize * (value - 1), _maxStartAxisOffset, _maxEndAxisOffset);
        Content.RunTween(
            new Sequence(
                new EaseExponentialOut(
                    new PositionTo(position, 0f, 0f, 0.4f, Space.Self))
                , new InvokeAction(cb)));
    }
    
    public void SoftSwitchToPage(int value, float speed = 20f)
    {
        var newPosition = ContentAnchoredPosition;
        // Page value sits at -PageSize * (value - 1), clamped into range; e.g. page 3 with
        // PageSize 500 gives -1000. The glide runs as a coroutine, so a new drag start stops it.
        newPosition = Mathf.Clamp(-PageSize * (value - 1), _maxStartAxisOffset, _maxEndAxisOffset);

        StartCoroutine(MoveToPage(newPosition, speed));
    }
    
    public void SoftSwitchLeft(float speed = 20f)
    {
        // PageIndex is zero-based, so passing it as a one-based page number targets the previous
        // page; SoftSwitchRight passes PageIndex + 2 for the next one.
        if (PageIndex > 0)
        {
            SoftSwitchToPage(PageIndex, speed);
        }
    }

    public void SoftSwitchRight(float speed = 20f)
    {
        if (PageIndex < PageCount - 1)
        {
            SoftSwitchToPage(PageIndex + 2, speed);
        }
    }
    
    /// <summary>
    /// Jumps without animation and raises both page events at once.
    /// </summary>
    public void SwitchToPage(int value)
    {
        var newPosition = ContentAnchoredPosition;
        newPosition = Mathf.Clamp(-PageSize * (value - 1), _maxStartAxisOffset, _maxEndAxisOffset);
        ContentAnchoredPosition = newPosition;

        OnPageSwitched.Invoke();
        OnChangePageInProcess.Invoke();
    }

    /// <summary>
    /// Zero-based page from the clamped position, switching about 0.6 of a page past each page
    /// start. For example, index 1.3 gives result 0 and offset 1.3, so 1, and index 1.7 gives
    /// result 1 and offset 0.7, so 2. The result is clamped to 0..PageCount.
    /// </summary>
    private int PageIndex
    {
        get
        {
            var position = -Mathf.Clamp(ContentAnchoredPosition, _maxStartAxisOffset, _maxEndAxisOffset);
            var index = position / PageSize;
            var result = (int)(index - 0.5f);
            var offset = index - result;
            if (offset > 0.6f)
            {
                result++;
            }
            else if (offset < 0.4f)
            {
                result--;
            }

            return Mathf.Clamp(result, 0, PageCount);
        }
    }

    /// <summary>
    /// Raised by Update when PageIndex changes, on each step of SwitchToPage and MoveToPage, and on
    /// enable.
    /// </summary>
    public UnityEvent OnChangePageInProcess;
    
    //PageIndex can change user's swipe movement and performed in Update.
    private int _processPage = 1;
    public int ProcessPage => _processPage;
    /// <summary>
    /// Polls PageIndex each frame, so any motion that crosses a page boundary, whether drag,
    /// coroutine or tween, raises OnChangePageInProcess once and plays SwitchedPageSfx if it is
    /// set.
    /// </summary>
    private void Update()
    {
        var newIndex = PageIndex;

        if (newIndex != _processPage)
        {
            _processPage = newIndex;
            OnChangePageInProcess.Invoke();

            if (!string.IsNullOrEmpty(SwitchedPageSfx))
            {
                SoundManager.Instance.PlaySfx(SwitchedPageSfx);
            }
        }
    }

    /// <summary>
    /// Fires on every enable, including the first one, which Unity runs before Start.
    /// </summary>
    private void OnEnable()
    {
        OnChangePageInProcess.Invoke();
    }
}
