/*
 * Tool page that turns a list of colour items into either the ambient light colour or the vignette
 * colour of the parent ResultToolsControl, as set by the serialized _target. Init prepares each
 * item and attaches a selection handler that writes the item's colour to Control. It then selects
 * StartedItem. SelectedItem keeps at most one item flagged as selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PixelArt.ColoringResult
{
    public class LightColorPage : ToolPage
    {
        public enum Target
        {
            AmbientLight,
            Vignette
        }

        [SerializeField]
        private Target _target;
        private ResultToolsControl _control;

        public ResultToolsControl Control
        {
            get
            {
                // Searched for in the parents on first use and then cached. While no parent
                // control is found, each access searches again.
                if(_control == null)
                {
                    _control = transform.GetComponentInParent<ResultToolsControl>();
                }
                return _control;
            }
        }

        public List<LightColorItem> Items;
        public LightColorItem StartedItem;

        private LightColorItem _selectedItem;

        public LightColorItem SelectedItem 
        { 
            get { return _selectedItem; } 
            // Reassigning the current item does nothing. Otherwise the old item is cleared before
            // the new one is flagged. value must not be null, because it is dereferenced without a
            // check.
            set 
            { 
                if(_selectedItem == value) 
                    return; 
                if(_selectedItem != null) 
                    _selectedItem.Selected = false;
                value.Selected = true; 
                _selectedItem = value;
            } 
        }

        public override void Init()
        {
            foreach(var item in Items)
            {
                item.Init();
                switch(_target)
                {
                    case Target.AmbientLight:
                        // Each foreach iteration has its own item variable, so every handler
                        // pushes the colour of the item it was attached to.
                        item.OnSelected += () => { Control.LightColor = item.View.Color; };
                        break;
                    case Target.Vignette:
                        item.OnSelected += () => { Control.Vignette = item.View.Color; };
                        break;
                }
            }
            // Runs last, after every item has been initialised and has its handler.
            SelectedItem = StartedItem;
        }
    }
}
