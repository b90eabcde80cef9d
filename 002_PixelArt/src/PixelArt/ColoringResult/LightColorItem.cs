/*
 * A swatch in the light-colour page. Pressing its button hands it to the parent LightColorPage as
 * the selected item, and selection changes raise OnSelected. Component lookups are cached on first
 * use.
 */
using System;
using Hive.RectGraphics;
using PixelArt.Gameplay;
using UnityEngine;

namespace PixelArt.ColoringResult
{
    public class LightColorItem : PageItem
    {
        public Button Button;

        private ResultToolsControl _control;
        private LightColorPage _page;
        private RectGraphic _view;
        private RectGraphic _back;

        /// <summary>
        /// Raised on every selection change, both select and deselect, with no argument telling
        /// which one happened.
        /// </summary>
        public event Action OnSelected;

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
        /// Found in the parent hierarchy on first access and cached after that.
        /// </summary>
        public LightColorPage Page
        {
            get
            {
                if (_page == null)
                    _page = GetComponentInParent<LightColorPage>();
                return _page;
            }
        }

        public RectGraphic View
        {
            get
            {
                if (_view == null)
                    _view = Button.GetComponent<RectGraphic>();
                return _view;
            }
        }

        public RectGraphic Back
        {
            get
            {
                if (_back == null)
                    _back = GetComponent<RectGraphic>();
                return _back;
            }
        }

        /// <summary>
        /// Selecting shrinks the button to 0.9 in x and y, and deselecting restores its full size.
        /// Listeners are notified after the scale is set.
        /// </summary>
        protected override void SetSelected(bool value)
        {
            base.SetSelected(value);

            Button.transform.localScale = value ? new Vector3(0.9f, 0.9f, 1f) : Vector3.one;

            if (OnSelected != null)
                OnSelected();
        }

        /// <summary>
        /// The back colour comes from View.Color, so the view colour must already be assigned when
        /// Init runs.
        /// </summary>
        public override void Init()
        {
            Button.OnPressed += OnPressed;

            Back.Color = SelectColorButton.GetBackColor(View.Color);
        }

        private void OnPressed(object sender, EventArgs e)
        {
            Page.SelectedItem = this;
        }

        /// <summary>
        /// Removes the handler added in Init.
        /// </summary>
        private void OnDestroy()
        {
            Button.OnPressed -= OnPressed;
        }
    }
}
