/*
 * VerticalPageRoot is the base for menu roots that each own one VerticalPage. SetShowed forwards
 * show or hide to the page and then parks the root at a near or far z position, while a static
 * flag blocks further page switches during the show animation. MoveToSelectedIfNeed turns a stored
 * target item into a scroll offset for the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PixelArt.MainMenu
{
    public abstract class VerticalPageRoot : MonoBehaviour
    {
        protected VerticalPage _page;
        protected bool _showed;

        /// <summary>
        /// Shared by every root, so one animating page blocks SetShowed on all of them.
        /// </summary>
        private static bool _processAnimation = false;
        public static bool IsProcessAnimation { get { return _processAnimation; } }

        /// <summary>
        /// The root's position from its first SetPosition call; later calls keep x and y and change
        /// only z.
        /// </summary>
        private Vector2? _startedPos;
        public bool FlipContent = true;

        public virtual void SetShowed(bool value)
        {
            // Calls while any page animates, or that repeat the current state, are ignored without
            // changing _showed.
            if (_processAnimation)
                return;

            if (_showed == value)
                return;

            _showed = value;
            if (_page != null)
            {
                _page.SetShowed(value, () => {
                    SetPosition(value);
                });

                // The flag is shared by every page, so the game object times it: a page left
                // during its animation would otherwise never clear it.
                if (value)
                    global::Game.Instance.StartCoroutine(ProcessAnimationCoroutine());
            }
        }

        protected void SetPosition(bool showed)
        {
            if (!_startedPos.HasValue)
            {
                _startedPos = transform.localPosition;
            }

            // Shown roots sit at z 1000; hidden ones are pushed to z 100000.
            float z = showed ? 1000f : 100000f;
            Vector3 pos = new Vector3(_startedPos.Value.x, _startedPos.Value.y, z);
            transform.localPosition = pos;
        }

        protected IEnumerator ProcessAnimationCoroutine()
        {
            _processAnimation = true;
            // Waits 0.7 s, a little longer than the 0.6 s slide tween.
            yield return new WaitForSeconds(VerticalPage.ANIMATION_DURATION);
            _processAnimation = false;
        }

        protected void MoveToSelectedIfNeed(string page, Coloring[] items)
        {
            // Acts only when the stored target page equals this page's name and there are items.
            if (items != null && items.Length > 0 
                && page == Hive.IO.StorageFiles.StorageFileSingleton<GameData>.Instance.MMTargetPage)
            {
                string target = Hive.IO.StorageFiles.StorageFileSingleton<GameData>.Instance.MMTargetItem;
                if (!string.IsNullOrEmpty(target))
                {
                    int index = Array.FindIndex(items, item => item.Id == target);

                    // When the target item is not in the list, the method returns early and the
                    // stored target is left set.
                    if (index < 0 || index >= items.Length)
                        return;

                    // Passes a 1-based position to GetPageOffset.
                    float offset = GetPageOffset(index + 1);
                    _page.SetOffset(offset);
                }
            }

            // Reached in every other case, so a target is applied once and then forgotten.
            Hive.IO.StorageFiles.StorageFileSingleton<GameData>.Instance.MMTargetItem = null;
            Hive.IO.StorageFiles.StorageFileSingleton<GameData>.Instance.MMTargetPage = null;
        }

        /// <summary>
        /// Converts a 1-based position into a zero-based row, assuming two items per row: 3 gives 3
        /// / 2 = 1, plus 1 for the remainder, minus 1, so row 1. The result is that row times cell
        /// height, plus row-spacing times one less than the row, plus top padding; positions 1 and
        /// 2 give row 0 and offset 0.
        /// </summary>
        private float GetPageOffset(int selected)
        {
            GridLayoutGroup layout = _page.ContentRoot.GetComponent<GridLayoutGroup>();
            int rowOfSelected = selected / 2;
            rowOfSelected += selected % 2;
            rowOfSelected--;

            if (rowOfSelected == 0)
                return 0;

            return rowOfSelected * layout.cellSize.y + layout.spacing.y * (rowOfSelected - 1) /*spacing between rows*/ + layout.padding.top;
        }
    }
}
