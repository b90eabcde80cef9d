/*
 * Animates one or two finger sprites to show a tutorial gesture. SetTutorialAction first resets
 * both fingers, stopping their tweens, hiding them and centring them. It then starts the looping
 * motion for the chosen step. Each gesture runs two endless tweens per finger side by side: one on
 * the transform for position and scale, and one on the sprite for its fade.
 */
using Tween;
using UnityEngine;

public class TutorialAction : MonoBehaviour
{
    [SerializeField] private tk2dBaseSprite _finger;
    [SerializeField] private tk2dBaseSprite _finger2;

    public enum Type
    {
        Default,
        Rotaion,
        Zoom,
        Transform,
        SinglePaint,
        MultiplePaint,
        Final,
        Close
    }

    public void SetTutorialAction(Type action)
    {
        // The loops never end by themselves, so without this reset the old gesture would keep
        // running under the new one.
        ResetAction();
        // Final, and the unlisted Default and Close, start nothing, so both fingers stay hidden
        // after the reset.
        switch (action)
        {
            case Type.Rotaion:
                RotationAction();
                break;
            case Type.Zoom:
                ZoomAction();
                break;
            case Type.Transform:
                TransformAction();
                break;
            case Type.SinglePaint:
                SinglePaintAction();
                break;
            case Type.MultiplePaint:
                MultiplePaintAction();
                break;
            case Type.Final:
                break;
        }
    }

    private void ResetAction()
    {
        ResetFinger(_finger);
        ResetFinger(_finger2);
    }

    private void RotationAction()
    {
        // One finger starts 270 left of centre and drags to 270 right.
        FingerMotion(_finger, Vector3.left * 270f, Vector3.right * 270f);
    }

    private void ZoomAction()
    {
        // Spread gesture: the fingers start 140 either side of centre and move out to 300.
        FingerMotion(_finger, Vector3.left * 140f, Vector3.left * 300f);
        FingerMotion(_finger2, Vector3.right * 140f, Vector3.right * 300f);
    }

    private void TransformAction()
    {
        // Both fingers start 270 below centre and 270 to each side, then move straight up to 270
        // above.
        FingerMotion(_finger, Vector3.left * 270f + Vector3.down * 270f, Vector3.left * 270f + Vector3.up * 270f);
        FingerMotion(_finger2, Vector3.right * 270f + Vector3.down * 270f, Vector3.right * 270f + Vector3.up * 270f);
    }

    private void SinglePaintAction()
    {
        FingerTap(_finger);
    }

    private void MultiplePaintAction()
    {
        // Starts at the centre and drags down 270, with an extra 1 s hold before moving.
        FingerMotion(_finger, Vector3.zero, Vector3.down * 270f, 1f);
    }

    private void FingerMotion(tk2dBaseSprite finger, Vector3 startPosition, Vector3 finalPosition, float optionalDelay = 0.0f)
    {
        // Each pass of the transform loop runs: 0.5 s to the start position at full scale, a 0.5 s
        // wait, a 0.5 s shrink to 0.9 as the touch, optionalDelay, a 1 s drag to finalPosition,
        // then a 1 s wait. With no delay a pass lasts 4.5 s.
        finger.transform.RunTween(new RepeatForever(new Sequence(
                new Union(
                    new PositionTo(startPosition, 0.5f, Space.Self),
                    new ScaleTo(Vector3.one, 0.5f)
                ),
                new Delay(0.5f),
                
                new ScaleTo(Vector3.one * 0.9f, 0.5f),
                new Delay(optionalDelay),
                new PositionTo(finalPosition, 1f, Space.Self),
                new Delay(1.0f)
            ))
        );

        // The fade loop runs on its own timing: hidden for 0.5 s, fades in over 0.5 s, stays for 2
        // s plus optionalDelay, fades out over 0.25 s and waits 0.25 s. That is 3.5 s per pass
        // with no delay.
        finger.RunTween(new RepeatForever(new Sequence(
                new Delay(0.5f),
                new ColorTo(Color.white, 0.5f),
                new Delay(2.0f + optionalDelay),
                new ColorTo(new Color(1f, 1f, 1f, 0f), 0.25f),
                new Delay(0.25f)
            ))
        );
    }

    private void FingerTap(tk2dBaseSprite finger)
    {
        // A tap: move to the centre, wait, shrink to 0.9 and back, then wait 2 s, taking 4 s per
        // pass. The fade loop below also totals 4 s, so the two stay in step.
        finger.transform.RunTween(new RepeatForever(new Sequence(
                new Union(
                    new PositionTo(Vector3.zero, 0.5f, Space.Self),
                    new ScaleTo(Vector3.one, 0.5f)
                ),
                new Delay(0.5f),

                new ScaleTo(Vector3.one * 0.9f, 0.5f),
                new ScaleTo(Vector3.one, 0.5f),
                new Delay(2f)
            ))
        );

        finger.RunTween(new RepeatForever(new Sequence(
                new Delay(0.5f),
                new ColorTo(Color.white, 0.5f),
                new Delay(2.0f),
                new ColorTo(new Color(1f, 1f, 1f, 0f), 0.25f),
                new Delay(0.75f)
            ))
        );
    }

    private void ResetFinger(tk2dBaseSprite finger)
    {
        finger.StopAllTweens();
        finger.transform.StopAllTweens();
        // Starts fully transparent; the fade loops bring the finger in.
        finger.color = new Color(1f, 1f, 1f, 0f);
        finger.transform.localPosition = Vector3.zero;
    }
}
