/*
 * Builds one BackColorItem per entry in Colors and keeps track of which one is selected. Init must
 * run once before SelectedItem is used. Selection changes go through the SelectedItem setter.
 */
using System.Collections.Generic;
using PixelArt.Gameplay;
using UnityEngine;

namespace PixelArt.ColoringResult
{
    public class BackColorPage : ToolPage
    {
        private ResultToolsControl _control;
        public List<Color> Colors;
        public GameObject ItemPrefab;
        public Transform ContentRoot;

        private List<BackColorItem> _items;
        public int StartedItemIndex;
        private BackColorItem _selectedItem;

        public ResultToolsControl Control
        {
            get
            {
                if (_control == null)
                    _control = GetComponentInParent<ResultToolsControl>();
                return _control;
            }
        }

        /// <summary>
        /// Does nothing if the same item is set again. Otherwise it clears the old item before
        /// marking the new one, and it expects a non-null value.
        /// </summary>
        public BackColorItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem == value)
                    return;

                if (_selectedItem != null)
                    _selectedItem.Selected = false;

                value.Selected = true;
                _selectedItem = value;
            }
        }

        /// <summary>
        /// Each item is placed under the i-th child of ContentRoot, so ContentRoot needs at least
        /// Colors.Count children. StartedItemIndex must be a valid index into Colors.
        /// </summary>
        public override void Init()
        {
            _items = new List<BackColorItem>(Colors.Count);
            for (int i = 0; i < Colors.Count; i++)
            {
                var itemObject = Instantiate(ItemPrefab, ContentRoot.GetChild(i));
                var item = itemObject.GetComponent<BackColorItem>();
                // The colour is set before item.Init because Init derives the back colour from it.
                item.View.Color = Colors[i];
                item.Init();
                _items.Add(item);
            }
            SelectedItem = _items[StartedItemIndex];
        }
    }
}
