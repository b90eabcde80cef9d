/*
 * Positions and plays particle effects that give painting feedback. Each entry point moves this
 * object to the given position with z forced to 10. The ring and spray burst take the selected
 * palette color, while the bomb takes the caller's color. The ring plays once until GetRingBack
 * resets it, and that reset also stops the spray. Spray only moves the object.
 */
using PixelArt.Gameplay;
using UnityEngine;

namespace PixelArt
{
    public class PaintEffect : Singleton<PaintEffect>
    {
        [SerializeField]
        private ParticleSystem _ring;
        [SerializeField]
        private ParticleSystem _spray;
        [SerializeField]
        private ParticleSystem _sprayBurst;

        [SerializeField]
        private ParticleSystem _bomb;
        
        private bool _ringIsActive = false;

        /// <summary>
        /// Repeated calls do nothing until GetRingBack clears the flag. Haptic feedback and the
        /// ring therefore fire once per reset.
        /// </summary>
        public void PlaceRing(Vector3 position)
        {
            if (!_ringIsActive)
            {
                Singleton<GameState>.Instance.DoTaptic();
                position.z = 10f;
                transform.position = position;
                Play(_ring);
                _ringIsActive = true;
            }
        }

        public void Spray(Vector3 position)
        {
            position.z = 10f;
            transform.position = position;
        }

        public void SprayOnce(Vector3 position)
        {
            position.z = 10f;
            transform.position = position;
            
            // The burst plays only when the 3D game field exists; otherwise only the position
            // changes.
            if (Singleton<GameField3D>.IsCreated)
            {
                Play(_sprayBurst);
            }
        }
        
        public void Bomb(Vector3 position, Color color)
        {
            position.z = 10f;
            transform.position = position;
            
            Play(_bomb, color);
        }

        /// <summary>
        /// The start color is read from the coloring root at play time, so it reflects the current
        /// palette selection.
        /// </summary>
        private void Play(ParticleSystem system)
        {
            var main = system.main;
            main.startColor = BaseColoringRoot.Instance.SelectedPaletteColor;
            system.Play();
        }
        
        private void Play(ParticleSystem system, Color color)
        {
            var main = system.main;
            main.startColor = color;
            system.Play();
        }

        public void GetRingBack()
        {
            _ringIsActive = false;
            _spray.Stop();
        }

        public static PaintEffect Create(Transform parent)
        {
            return Instantiate(Resources.Load<PaintEffect>(string.Empty), parent);
        }
    }
}
