/*
 * Shows a restore button whenever the scroll view has left its default and hides it once back;
 * pressing it asks ScrollDefaultState to restore. Start hides the button at once, then a coroutine
 * polls each frame until the state's instance exists, applies its current flag and subscribes to
 * changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RestoreViewControl : MonoBehaviour
{

    public Button Button;
    public ShowHideControl VisibilityControl;


    void Start()
    {
        this.Button.OnPressed += OnPressed;
        VisibilityControl.Hide(true);
        StartCoroutine(WaitDefaultState());
    }

    System.Collections.IEnumerator WaitDefaultState()
    {
        while (PixelArt.Gameplay.ScrollDefaultState.Instance == null)
        {
            yield return null;
        }
        OnChanged(PixelArt.Gameplay.ScrollDefaultState.Instance.IsDefault);
        PixelArt.Gameplay.ScrollDefaultState.Instance.OnChanged += OnChanged;
    }

    void OnChanged(bool isDefault)
    {
        // Skips the update once the visibility control has been destroyed.
        if (!VisibilityControl)
        {
            return;
        }
        if (isDefault)
        {
            VisibilityControl.Hide(true);
        }
        else
        {
            VisibilityControl.Show(true);
        }
    }

    void OnPressed(object sender, System.EventArgs e)
    {
        if (PixelArt.Gameplay.ScrollDefaultState.Instance != null)
        {
            // A false return, when already default or mid-restore, is ignored.
            PixelArt.Gameplay.ScrollDefaultState.Instance.RestoreDefaultState();
        }
    }
}
