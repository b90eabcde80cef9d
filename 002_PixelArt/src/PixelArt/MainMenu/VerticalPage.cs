/*
 * VerticalPage is a scrollable column of coloring tiles, with optional custom objects, created
 * from a shared prefab by Create. Init fills the content, then a coroutine waits frames for the
 * layout before initializing the scroll and marking the page ready. SetShowed called before then
 * is deferred until ready, and a pending scroll offset is applied just before the show or hide
 * animation runs.
 */
using LayoutControl;
using System;
using System.Collections;
using System.Collections.Generic;
using Tween;
using UnityEngine;
using UnityEngine.UI;

namespace PixelArt.MainMenu
{
    public class VerticalPage : MonoBehaviour
    {
        public MMVerticalPageScroll Scroll;
        public RectTransform ContentRoot;

        /// <summary>
        /// Loaded once from Resources and shared by every page.
        /// </summary>
        private static GameObject _prefab;

        private bool _inited;
        /// <summary>
        /// Once set, it is never cleared; it only tells SetShowed whether a waiting coroutine may
        /// need stopping.
        /// </summary>
        private bool _waitingInit;
        private Coroutine _waitInit;

        public const float ANIMATION_DURATION = 0.7f;

        private List<Transform> _items = new List<Transform>();
        /// <summary>
        /// Set through SetOffset and applied once by WaitInit, then reset to 0.
        /// </summary>
        private float _offset;

        private static GameObject Prefab
        {
            get
            {
                if (_prefab == null)
                {
                    _prefab = Resources.Load<GameObject>("Prefabs/MainMenu/VerticalPage");
                }
                return _prefab;
            }
        }

        public static VerticalPage Create(Transform parent, string itemPrefabPatch, Coloring[] content, bool flipContent = true, Action backButtonCallback = null, GameObject[] customItems = null)
        {
            GameObject obj = GameObject.Instantiate(Prefab, parent);
            obj.name = "Page";

            VerticalPage page = obj.GetComponent<VerticalPage>();
            page.Init(content, flipContent, backButtonCallback, customItems, itemPrefabPatch);
            return page;
        }

        /// <summary>
        /// Coloring items are added first, then custom items; with flipContent each new object
        /// becomes the first sibling, so on screen the order is reversed and custom items end up
        /// above the colorings.
        /// </summary>
        private void Init(Coloring[] content, bool flipContent, Action backButtonCallback, GameObject[] customItems, string itemPrefabPatch)
        {
            if (content != null)
            {
                GameObject imagePanelPrefab = Resources.Load<GameObject>(itemPrefabPatch); 

                foreach (Coloring item in content)
                {
                    _items.Add(AddColoringItem(item, imagePanelPrefab, flipContent));
                }
            }

            if (customItems != null)
            {
                for (int i = 0; i < customItems.Length; i++)
                {
                    GameObject obj = GameObject.Instantiate(customItems[i], ContentRoot);
                    obj.name = string.Format("Custom_{0}", i);

                    _items.Add(obj.transform);
                    if (flipContent)
                        (obj.transform as RectTransform).SetAsFirstSibling();
                    else
                        (obj.transform as RectTransform).SetAsLastSibling();
                }
            }

            StartCoroutine(InitCoroutine());
        }

        public Transform AddColoringItem(Coloring item, string prefabPatch, bool setAsFirstSibling)
        {
            GameObject prefab = Resources.Load<GameObject>(prefabPatch);
            return AddColoringItem(item, prefab, setAsFirstSibling);
        }

        /// <summary>
        /// Each tile object is named after its item Id.
        /// </summary>
        public Transform AddColoringItem(Coloring item, GameObject prefab, bool setAsFirstSibling)
        {
            Transform obj = ImagePackUI.AddImagePanel(prefab, ContentRoot, item, setAsFirstSibling);
            obj.gameObject.name = item.Id;

            return obj;
        }

        private IEnumerator InitCoroutine()
        {
            // The content is marked for layout rebuild and two frames pass so the grid has its
            // final sizes before Scroll.Init measures them.
            LayoutRebuilder.MarkLayoutForRebuild(ContentRoot);
            yield return null;
            yield return null; // for correct layout sizes
            if (Scroll != null)
                Scroll.Init();
            yield return null;

            _inited = true;
        }

        public void SetShowed(bool value, Action cb)
        {
            if (!_inited)
            {
                // A later call replaces a pending one, so only the last requested state is applied
                // after init.
                if (_waitingInit)
                    StopCoroutine(_waitInit);

                _waitInit = StartCoroutine(WaitInit(() => {
                    SetShowed(value, cb);
                }));

                _waitingInit = true;
                return;
            }

            if (value)
                AnimateShow(cb);
            else
                AnimateHide(cb);
        }

        private IEnumerator WaitInit(Action cb)
        {
            while (!_inited)
                yield return null;

            // Content shorter than the viewport cannot scroll, so the offset is dropped.
            if (Scroll.Content.rect.height < (Scroll.transform as RectTransform).rect.height)
                _offset = 0;
            
            if (_offset != 0)
            {
                // Subtracting Vector3.down raises the content by _offset, scrolling the target row
                // into view.
                ContentRoot.transform.localPosition -= Vector3.down * _offset;
                _offset = 0;
            }
            
            if (cb != null)
                cb();
        }

        private void AnimateShow(Action cb)
        {
            // Starts at x 1400 and tweens left by 1400, ending at x 0; the callback runs at once.
            Vector3 offset = new Vector3(1400, 0);
            transform.localPosition = transform.localPosition.SetX(1400);
            transform.RunTween(new Tween.EaseExponentialOut(
                new Tween.PositionBy(-offset, 0.6f)));

            if (cb != null)
                cb();
        }

        private void AnimateHide(Action cb)
        {
            Vector3 offset = new Vector3(-1400, 0);
            // Slides 1400 units left, calls the callback, then shifts back so a later show starts
            // from the same place.
            transform.RunTween(new Tween.Sequence(
                new Tween.EaseExponentialOut(new Tween.PositionBy(offset, 0.6f)),
                new Tween.InvokeAction(cb),
                new Tween.InvokeAction(() =>
                {
                    transform.localPosition -= offset;
                })));
        }

        public void SetOffset(float offset)
        {
            _offset = offset;
        }
    }
}
