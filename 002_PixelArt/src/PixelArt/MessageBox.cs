/*
 * Shows a short message that pops in, stays for _lifeTime seconds, fades out and destroys itself.
 * Create instantiates the prefab under a parent and sets its text, and Start then runs the scale,
 * fade and destroy tweens.
 */
using Tween;
using UnityEngine;

namespace PixelArt
{
    public class MessageBox : MonoBehaviour
    {
        [SerializeField]
        private TextLabel _label;

	    [SerializeField]
	    private tk2dBaseSprite[] _sprites;

        [SerializeField]
        private float _lifeTime;

        private void Start()
        {
			// Pops from zero up to 1.1 and settles at 1, taking 0.4 s in all.
			transform.localScale = Vector3.zero;
			transform.RunTween(new Sequence(
				new Tween.ScaleTo(1.1f, 0.25f), 
				new Tween.ScaleTo(1f, 0.15f)
			));

            // The label tween handles removal: after the wait it fades to transparent black over 1
            // s, then destroys the object. The sprites fade to transparent on the same timing.
            _label.RunTween(new Sequence(
                new Delay(_lifeTime),
                new ColorTo(new Color(), 1f),
                new InvokeAction(() =>
                {
                    Destroy(gameObject);
                })
            ));

	        foreach (var sprite in _sprites)
	        {
		        sprite.RunTween(new Sequence(
			        new Delay(_lifeTime),
					new ColorTo(new Color(1, 1, 1, 0), 1f)
		        ));
	        }
        }

        public static MessageBox Create(string message, Transform parent)
        {
            var messageBox = Instantiate(Resources.Load<MessageBox>("Prefabs/ColoringResult/MessageBox"), parent);
            messageBox._label.Text = message;
            return messageBox;
        }
    }
}
