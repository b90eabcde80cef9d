/*
 * Runs one palette button: a color swatch, its one-based number, and a completed mark shown once
 * every cell of that color is drawn. Selection is shared with
 * BaseColoringRoot.SelectedPaletteIndex and the page's CurrentSelection, so picking this button
 * deselects the previous one. Start builds the visuals and subscribes to the map's
 * palette-complete and clear-progress events, which make the button inactive or bring its number
 * back; OnDestroy removes those subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using Tween;
using UnityEngine;

namespace PixelArt.Gameplay
{
    public class SelectColorButton : MonoBehaviour
    {
        public Hive.RectGraphics.RectMesh ColorView;
        public TextLabel NumView;
        public Transform CompletedItem;
        public Transform ForbiddenItem;
        public Hive.RectGraphics.RectMesh Back;
        public PaletteButtonCurveAnimator Animator;
        public Button Button;
        private int _index;
        private bool _selected;
        private bool _clearColoringProcess;
        private bool _active = true;
        private Color32 _color = new Color32(0, 0, 0, 0);

        public PaletteBarPage PaletteBarPage { get; set; }

        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                // Ignored while the clear-progress animation runs. Only switching to inactive
                // animates, shrinking the number and popping in the completed mark over 0.3
                // seconds; switching back only sets the flag, and OnClearColoring restores the
                // visuals.
                if (_active == value || _clearColoringProcess)
                {
                    return;
                }
                _active = value;            
                if (!_active)
                {
                    NumView.transform.RunTween(new EaseExponentialOut(new ScaleTo(0f, 0.3f, Axes.XY)));
                    CompletedItem.localScale = new Vector3(0f, 0f, 1f);
                    CompletedItem.gameObject.SetActive(true);
                    CompletedItem.RunTween(new EaseExponentialIn(new ScaleTo(1f, 0.3f, Axes.XY)));
                }
            }
        }

        /// <summary>
        /// When true, Start skips reading completion from the map, so the button begins active with
        /// its number shown.
        /// </summary>
        public bool ActiveIfColored { get; set; }


        public bool HideLabels { get; set; }

        public Color32 Color {
            get
            {
                return _color;
            }
            set
            {
                if (_color.Equals(value))
                {
                    return;
                }
                _color = value;
                RebuildColor();
            }
        }

        public static Color GetBackColor(Color color)
        {
            // A brightness below 0.4 gets white labels and anything else black, so the number and
            // marks stay readable on the swatch.
            return color.GetBrightness() < 0.4f ?
                    UnityEngine.Color.white : UnityEngine.Color.black;
        }

        private void RebuildColor()
        {
            ColorView.Color = _color;
            var back = GetBackColor(_color);
            NumView.Color = back;
            CompletedItem.GetComponent<Hive.RectGraphics.RectGraphic>().Color = back;
            Back.Color = back;
        }

        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                if (_index == value)
                {
                    return;
                }
                _index = value;
                RebuildIndex();
            }
        }

        private void RebuildIndex()
        {
            // Shown one-based: index 0 displays 1.
            NumView.Text = (_index + 1).ToString();
        }

        public event System.Action<SelectColorButton> OnSelect;
        public event System.Action<bool> OnChangeSelected;

        public bool Selected
        {
            get
            {
                return _selected;
            }
            private set
            {
                // Events fire only on an actual change, and OnSelect only when becoming selected.
                bool changed = RebuildSelected(value);
                if (changed)
                {
                    OnChangeSelected?.Invoke(value);
                    if (_selected)
                    {
                        OnSelect?.Invoke(this);
                    }
                }
            }
        }

        /// <summary>
        /// With force set, the visuals are applied even when the flag already matches, which Start
        /// uses for the first layout.
        /// </summary>
        private bool RebuildSelected(bool value, bool force = false)
        {
            if (!force && _selected == value)
            {
                return false;
            }
            int size = NumView.FontSize;            
            _selected = value;     
            // Deselects the button the page currently holds, firing that button's own events,
            // before this one registers itself.
            if (PaletteBarPage && PaletteBarPage.CurrentSelection)
            {
                PaletteBarPage.CurrentSelection.Selected = false;
            }
            if (_selected)
            {
                // Selected labels use size 64 lifted to y 3; unselected ones use size 41 at y 2.
                size = 64;
                NumView.transform.localPosition = new Vector3(0f, 3f, -0.1f);
            }
            else
            {
                size = 41;
                NumView.transform.localPosition = new Vector3(0f, 2f, -0.1f);
            }
            NumView.FontSize = size;
            if (PaletteBarPage)
            {
                PaletteBarPage.CurrentSelection = this;
            }
            // Any chosen booster is cleared whenever the selection changes.
            Booster.Selected = null;
            return true;
        }

        int SelectedPaletteIndex
        {
            get
            {
                var root = BaseColoringRoot.Instance;
                return root.SelectedPaletteIndex;
            }
            set
            {
                var root = BaseColoringRoot.Instance;
                root.SelectedPaletteIndex = value;
            }
        }

        void Start()
        {
            RebuildColor();
            RebuildIndex();
            // The matching button is selected one frame later; every other one is forced into the
            // unselected layout now.
            if (SelectedPaletteIndex == _index)
            {
                StartCoroutine(SetSelectedScale());
            }
            else
            {
                RebuildSelected(false, true);
            }
            GetComponent<Button>().OnPressed += OnPressed;
            var map = BaseColoringRoot.Instance.Map;
            var progress = map.State;
            if (!ActiveIfColored)
            {
                // A color already fully drawn starts with the completed mark instead of the number
                // and cannot be pressed.
                var completed = progress.IsDrawedAll(Color);
                CompletedItem.gameObject.SetActive(completed);
                NumView.gameObject.SetActive(!completed);
                _active = !completed;
            }
            // HideLabels wins over the completion check and hides both the number and the mark.
            if (HideLabels)
            {
                CompletedItem.gameObject.SetActive(false);
                NumView.gameObject.SetActive(false);
            }
            progress.OnPaletteComplete += OnPaletteComplete;
            map.Item.OnClearProgress += OnClearColoring;
        }

        System.Collections.IEnumerator SetSelectedScale()
        {
            // Waits a frame before applying the selected layout and telling the animator.
            yield return null;
            RebuildSelected(true, true);
            Animator.OnChangeSelected(true);
        }

        void OnDestroy()
        {
            var root = BaseColoringRoot.Instance;
            // The root or its map may already be gone when buttons are destroyed, so unsubscribing
            // is skipped then.
            if (root != null && root.Map != null)
            {
                var map = root.Map;
                map.State.OnPaletteComplete -= OnPaletteComplete;
                map.Item.OnClearProgress -= OnClearColoring;
            }
        }

        void OnPaletteComplete()
        {
            // Every button hears each palette completion, so each checks its own color before
            // going inactive and playing the haptic.
            if (BaseColoringRoot.Instance.Map.State.IsDrawedAll(Color))
            {
                Active = false;
                GameState.Instance.DoTripleTaptic();
            }
        }

        void OnPressed(object sender, System.EventArgs e)
        {
            if (_clearColoringProcess)
            {
                return;
            }
            if (Active)
            {
                SetSelected();
            }
        }

        public void SetSelected()
        {
            // The root's index is written before the Selected setter runs, so the root already
            // holds the new index when the selection events fire.
            SelectedPaletteIndex = Index;
            Selected = true;
        }

        private void OnClearColoring()
        {
            // For the 0.4 seconds of this animation, presses and Active changes are ignored; the
            // flag and _active are reset only in the final action.
            _clearColoringProcess = true;
            NumView.transform.StopAllTweens();
            NumView.gameObject.SetActive(true);
            // The number grows back after a 0.2 second delay, while the completed mark shrinks
            // during the first 0.2 seconds.
            NumView.transform.RunTween(
                new Sequence(
                new Delay(0.2f),
                new EaseExponentialOut(new ScaleTo(1f, 0.2f, Axes.XY))
                ));
            CompletedItem.StopAllTweens();
            CompletedItem.RunTween(new Sequence(
                new EaseExponentialIn(new ScaleTo(0f, 0.2f, Axes.XY)),
                new Delay(0.2f),
                new InvokeAction(() =>
                {
                    _active = true;
                    CompletedItem.gameObject.SetActive(false);
                    _clearColoringProcess = false;
                })));
        }

        public static SelectColorButton Create(Transform parent)
        {
            // Loads the prefab from Resources on each call and instantiates it under parent.
            return Instantiate(Resources.Load<SelectColorButton>("Prefabs/Gameplay/SelectColorButton"), parent);
        }
    }
}
