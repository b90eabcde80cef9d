/*
 * Plays the booster pickup: a screen flash, a one-second pause, then the icon drops onto the
 * booster's on-screen icon while shrinking, and finally the animator destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Hive.RectGraphics;
using Tween;
using PixelArt.Gameplay;

public class GetBoosterAnimator : MonoBehaviour 
{
    public TkSprite Icon;
    public TkSprite Flash;
    public ShineController ShineEffect;
    
	public void Play(Booster booster, System.Action action)
	{
        var newPosition = transform.position.Translate(0, 0, -50);
        // Unity can only move root objects between scenes, so the object is detached first. The
        // position saved above is then put back.
        transform.SetParent(null);
        SceneManager.MoveGameObjectToScene(gameObject, Game.Instance.gameObject.scene);
        transform.position = newPosition;
		// The target is 80 units above the booster icon, at the same depth offset.
		var boosterIconPosition = booster.ViewIcon.transform.position.Translate(0, 80, -50);

        // The action runs after the one-second delay and before the drop. The 1.2 s drop and the
        // scale to 0.5 run together.
        transform.RunTween(
			  new Sequence(
				  new InvokeAction(ScreenFlash),
				  new Delay(1f),
                  new InvokeAction(action),
				  new EaseExponentialIn(new EaseSinIn(new Union(new PositionDropTo(boosterIconPosition, 1.2f, 0.7f), new ScaleTo(0.5f, 1.2f)))),
                  new InvokeAction(() => { booster.EndAnimation(); Icon.gameObject.SetActive(false); Destroy(gameObject); })
            ));
    }

	private void ScreenFlash()
	{
		// The flash rises to 0.8 opacity in 0.2 s and fades out in 0.6 s, so it ends inside the
		// one-second pause.
		Flash.RunTween(
				new Sequence(
					new EaseExponentialIn(new OpacityTo(0.8f, 0.2f)),
					new EaseExponentialOut(new OpacityTo(0f, 0.6f))
				));
	}
}
