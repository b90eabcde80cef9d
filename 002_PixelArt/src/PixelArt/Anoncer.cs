/*
 * Shows one shared announcer banner with a random localized line. The banner slides in from the
 * left, squashes as it lands, holds, then slides out to the right. Create builds it from a prefab
 * on first use and reuses the same instance afterwards, replaying the animation only on some
 * calls.
 */
using Tween;
using UnityEngine;

namespace PixelArt
{
    public class Anoncer : MonoBehaviour
    {
        [SerializeField] private TextLabel _label;
        /// <summary>
        /// x is the off-screen distance: Start begins at -2160 and exits at +2160, keeping the same
        /// y and z.
        /// </summary>
        private static Vector3 _path = new Vector3(2160, 0, -1);
        private static Anoncer _instance;
        private int _callCounter;

        private void Start()
        {
            // Stops any run still in progress so a replay starts again from the left edge.
            transform.StopAllTweens();
            transform.localPosition = new Vector3(-_path.x, _path.y, _path.z);
            transform.RunTween(new Sequence(
                new EaseSinIn(new PositionTo(new Vector3(10, _path.y, _path.z), 0.5f, Space.Self, Axes.ALL)),
                new EaseSinIn(new Union(
                    new PositionTo(new Vector3(0, _path.y, _path.z), 0.15f, Space.Self, Axes.ALL),
                    new ScaleTo(new Vector3(0.95f, 1.05f, 1), 0.15f, Axes.ALL))),
                new EaseSinIn(new Union(
                    new PositionTo(new Vector3(0, _path.y, _path.z), 0.15f, Space.Self, Axes.ALL),
                    new ScaleTo(Vector3.one, 0.15f, Axes.ALL))),
                new Delay(1.2f),
                new EaseSinOut(new PositionTo(new Vector3(_path.x, _path.y, _path.z), 0.5f, Space.Self, Axes.ALL))));
            _label.Text = SmartLocalization.LanguageManager.Instance.GetTextValue($"Anoncers.{(global::Help.Random.Next(0, 6))}");
        }

        public static Anoncer Create(Transform parent)
        {
            // The animation replays on every other call after the first. The first call
            // instantiates the banner and leaves the counter at 1, the second sees 1 and skips,
            // the third sees 2 and replays.
            if (_instance)
            {
                if (_instance._callCounter % 2 == 0)
                    _instance.Start();
            }
            else
                _instance = Instantiate(Resources.Load<Anoncer>("Prefabs/Gameplay/UI/Anoncer"), parent);

            _instance._callCounter++;
            return _instance;
        }
    }
}
