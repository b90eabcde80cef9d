/*
 * Exposes a Button's C# events as UnityEvents that can be wired up in the inspector. Awake
 * subscribes once, and each handler forwards to the matching UnityEvent. OnRequirementFail is not
 * forwarded.
 */
using UnityEngine;
using UnityEngine.Events;
 
[AddComponentMenu("Hive/UI/Button Handler")]
[RequireComponent(typeof(Button))]
[DisallowMultipleComponent]
public class ButtonHandler : MonoBehaviour
{
    public UnityEvent OnPressed;
    public UnityEvent OnPressEffect;
    public UnityEvent OnReleaseEffect;
    
    private Button _button;
 
    private void Awake()
    {
        // Skips subscribing when a button reference is already held, so the handlers are not
        // attached twice.
        if (_button != null)
        {
            return;
        }

        _button = this.GetComponent<Button>();
        _button.OnPressed += OnPressedHandler;
        _button.OnPressEffect += OnPressEffectHandler;
        _button.OnReleaseEffect += OnReleaseEffectHandler;
    }

    void OnPressedHandler (object sender, System.EventArgs e)
    {
        OnPressed.Invoke();
    }

    void OnReleaseEffectHandler(object sender, System.EventArgs e)
    {
        OnReleaseEffect.Invoke();
    }

    void OnPressEffectHandler(object sender, System.EventArgs e)
    {
        OnPressEffect.Invoke();
    }

}
