/*
 * MMSettings is the main-menu settings panel: Start copies the stored sound, haptic and light
 * flags from GameData into their toggle views, and the Switch methods flip those stored flags and
 * apply side effects. SetShowed slides the panel in from or out to the right.
 */
using Hive.IO.StorageFiles;
using System;
using Tween;
using UnityEngine;
using UnityEngine.UI;

namespace PixelArt.MainMenu
{
    public class MMSettings : MonoBehaviour
    {
        public ToggleControl SfxControl;
        public ToggleControl TapticControl;
        public ToggleControl LightControl;

        private GameData _data;

        private void Start()
        {
            // _data is set here, so the Switch methods must not run before Start.
            _data = GameData.Instance;

            SfxControl.Value = _data.SfxEnabled;
            TapticControl.Value = _data.TapticEnabled;
            LightControl.Value = _data.LightEnabled;
        }

        public void SwitchSfx()
        {
            _data.SfxEnabled = !_data.SfxEnabled;
            // One sound flag drives both music and effects mute.
            SoundManager.Instance.MuteMusic = !_data.SfxEnabled;
            SoundManager.Instance.MuteSfx = !_data.SfxEnabled;
        }

        public void SwitchTaptic()
        {
            _data.TapticEnabled = !_data.TapticEnabled;
        }

        public void SwitchLight()
        {
            _data.LightEnabled = !_data.LightEnabled;
            // Shaders are refreshed so the new light setting takes effect at once.
            Materials.UpdateShaders();
        }

        public void SetShowed(bool value, Action cb)
        {
            if (value)
                AnimateShow(cb);
            else
                AnimateHide(cb);
        }

        private void AnimateShow(Action cb)
        {
            // Jumps 1400 units right, then tweens back over 0.6 s, ending at the original
            // position; the callback runs at once, not after the tween.
            Vector3 offset = new Vector3(1400, 0);
            transform.localPosition += offset;
            transform.RunTween(new Tween.EaseExponentialOut(
                new Tween.PositionBy(-offset, 0.6f)));

            if (cb != null)
                cb();
        }

        private void AnimateHide(Action cb)
        {
            Vector3 offset = new Vector3(-1400, 0);
            // Slides 1400 units left, calls the callback, then shifts back by the same amount so
            // the next show starts from the original place.
            transform.RunTween(new Tween.Sequence(
                new Tween.EaseExponentialOut(new Tween.PositionBy(offset, 0.6f)),
                new Tween.InvokeAction(cb),
                new Tween.InvokeAction(() =>
                {
                    transform.localPosition -= offset;
                })));
        }
    }
}
