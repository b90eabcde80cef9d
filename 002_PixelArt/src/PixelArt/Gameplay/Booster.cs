/*
 * Base for gameplay boosters: a toolbar button with a count badge, one static selection shared by
 * all boosters, and an abstract Hit that subclasses apply to the coloring map. Select makes the
 * booster the current one, or at zero count opens a buy or premium dialog instead. Add with
 * animate set freezes the badge while AddAmountOfBoosters flies icons in, and EndAnimation
 * unfreezes it and shows the final count.
 */
using System;
using Hive.IO.StorageFiles;
using Hive.RectGraphics;
using Tween;
using UnityEngine;

namespace PixelArt.Gameplay
{
    public abstract class Booster : MonoBehaviour
    {
        /// <summary>
        /// Only one booster is selected at a time across all instances.
        /// </summary>
        private static Booster _selected;

        public TextLabel Counter;
        public RectGraphic CounterPanel;
        public Color DisableCounterColor;
        public Color EnableCounterColor;
        public GameObject PlusIcon;

        public Transform ViewIcon;
        public Transform ViewUnselectIcon;

        protected int _count;
        private bool _animate;

        private int _boostersForVideoGotten;
        private float _boostersForVideoCooldown;

        public abstract string NameKey { get; }

        public static Booster Selected
        {
            get => _selected;
            set
            {
                // Setting the same booster again skips replaying the animations.
                if (_selected == value)
                    return;

                if (_selected != null)
                {
                    _selected.PlayUnselect();
                }
                
                if (value != null)
                {
                    value.PlaySelect();
                }

                _selected = value;
            }
        }

        public void PlaySelect()
        {
            ViewUnselectIcon.gameObject.SetActive(false);
            // Stops any running unselect so its InvokeAction cannot hide the icon after this shows
            // it, then grows the icon from 0.8 to full size in 0.11 s.
            ViewIcon.StopAllTweens();
            ViewIcon.localScale = new Vector3(0.8f, 0.8f, 1f);
            ViewIcon.gameObject.SetActive(true);
            ViewIcon.RunTween(new EaseSinOut(new ScaleTo(1, 0.11f, Axes.XY)));
        }

        public void PlayUnselect()
        {
            ViewIcon.StopAllTweens();
            // Shrinks the icon to 0.8 in 0.08 s and only then swaps to the unselected icon.
            ViewIcon.RunTween(new Sequence(
                new EaseSinIn(new ScaleTo(0.8f, 0.08f, Axes.XY)),
                new InvokeAction(() =>
                {
                    ViewIcon.gameObject.SetActive(false);
                    ViewUnselectIcon.gameObject.SetActive(true);
                })));
        }

        public abstract void Hit(Vector3Int point, ColoringMap map, IPen pen);

        public void BrakeHit()
        {
        }

        public void Select()
        {
            // An empty booster cannot be selected; tapping it offers more instead.
            if (_count <= 0)
                ShowBuyDialog();
            else
                Selected = this;
        }

        protected virtual void ShowBuyDialog()
        {
            // Non-premium players see the premium offer first. Any result other than Free, Small
            // or Big falls back to the video booster dialog, which opens only when
            // BoostersForVideoAvailable(2, 1200f) allows it.
            if (StorageFileSingleton<GameData>.Instance.PremiumAccount == false)
                PremiumDialog.Show("ForcePremiumDialog", Analytics.SubscriberType.PR, delegate(Hive.Dialog sender, string result)
                {
                	switch (result)
                	{
                		case "Free":
                		case "Small":
                		case "Big":
                			GameplayScreen.Instance.AddBoosters();
                		break;
                		default:
                		{
                			if (StorageFileSingleton<GameData>.Instance.BoostersForVideoAvailable(2, 1200f))
                				BoosterDialog.Show("Booster", this, delegate(Hive.Dialog sender1, string result1)
								{
                					// Only a POSITIVE result is recorded as a booster gained for
                					// video.
                					if (result1 == "POSITIVE")
                						StorageFileSingleton<GameData>.Instance.BoostersForVideoGained();
                				});
                			break;
                		}
               	 	}
               	 });
            else
                BoosterDialog.Show("Booster", this, null);
        }

        protected virtual void Start()
        {
            ViewUnselectIcon.gameObject.SetActive(true);
            ViewIcon.gameObject.SetActive(false);
            // Draws the badge from _count, which a subclass may have set before calling this.
            Rebuild(_count);
        }

        public void AddAmountOfBoosters(int count, Action action)
        {
            // Each icon spawns above the button, scatters randomly, then drops after an extra
            // i/count seconds. With count 4, the drops start 0, 0.25, 0.5 and 0.75 s after the
            // scatter.
            for (int i = 0; i < count; i++)
            {
                tk2dSprite icon = Instantiate(Resources.Load<tk2dSprite>("Prefabs/Gameplay/UI/BoosterIcon"), transform);
                icon.SetSprite(ViewUnselectIcon.GetComponent<TkSprite>().SpriteName);
                // The z of -i gives each icon its own depth.
                icon.transform.localPosition = Vector3.up * 600 + Vector3.back * i + Vector3.left * 200;
                
                icon.transform.RunTween(new Sequence(
                    new EaseExponentialOut(new EaseSinIn(new Union(
                        new RotationBy(new Vector3(0, 0, (float)global::Help.Random.NextDouble() * 180 - 90), 0.3f, Space.Self),
                        new PositionRandom(icon.transform.localPosition, 80, 250, 0.3f, Space.Self, Axes.XY))))
                    , new Delay(i * 1f / count)
                    , new EaseExponentialIn(new EaseSinIn(new Union(
                        new PositionDropTo(Vector3.back, 0.75f, 0.7f),
                        new RotationTo(Vector3.zero, 0.75f, RotationDirection.SHORTEST, Space.Self, Axes.XY))))
                    , new InvokeAction(() =>
                    {
                        // action runs once per icon, so count times in all, each just before that
                        // icon is destroyed.
                        action?.Invoke();
                        Destroy(icon.gameObject);
                    })));
            }
        }

        public void EndAnimation()
        {
            _animate = false;
            Rebuild(_count);
            CounterPanel.transform.parent.BounceOuter();
        }

        protected void Rebuild(int value)
        {
            // While an add animation runs, the badge keeps its old number and any call here is
            // dropped along with its value.
            if (_animate) 
                return;
            
            _count = value;
            Counter.Text = value.ToString();
            // Zero or negative counts show the plus icon, the disabled panel color and a
            // half-transparent icon.
            var empty = value <= 0;
            Counter.gameObject.SetActive(!empty);
            PlusIcon.gameObject.SetActive(empty);
            CounterPanel.Color = empty ? DisableCounterColor : EnableCounterColor;
            var graphic = ViewIcon.GetComponent<RectGraphic>();
            var color = graphic.Color.SetOpacity(empty ? 0.5f : 1f);
            graphic.Color = color;
        }

        private void OnDestroy()
        {
            // Clears the shared selection, whichever booster currently holds it.
            Selected = null;
        }

        public virtual void Add(int count, bool animate)
        {
            // Example: with 3 boosters, Add(2, true) sets _count to 5, but the badge stays at 3
            // until EndAnimation redraws it.
            _count += count;
            _animate = animate;
            Rebuild(_count);
        }

        private void Update()
        {
        }
    }
}
