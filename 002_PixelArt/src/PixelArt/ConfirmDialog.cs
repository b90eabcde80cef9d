/*
 * Yes/no dialog. Show opens the ConfirmDialog scene with the message as its data and turns the
 * closing result into a bool for the callback. OnLoaded writes that message to the label and uses
 * an empty string when the data is null or not a string. Confirm closes with POSITIVE, and Cancel
 * and the back button close with NEGATIVE.
 */
using System;
using Hive;
using UnityEngine;

namespace PixelArt
{
    public class ConfirmDialog : Dialog
    {
        public TextLabel MessageView;

        public TextLabel ConfirmLabelView;

        public Button ConfirmButtonView;

        public TextLabel CancelLabelView;

        public Button CancelButtonView;

        public static void Show(string message, Action<bool> cb)
        {
            var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>("ConfirmDialog",
                message,
                (sender, result) =>
                {
                    if (cb != null)
                    {
                        // Only an exact POSITIVE result gives true. NEGATIVE, including the back
                        // button, or any other string gives false.
                        cb(result == "POSITIVE");
                    }
                });
            DialogManager.Instance.OpenDialog(intention);
        }

        public override void OnLoaded(object data)
        {
            base.OnLoaded(data);

            var message = data as string;

            if (message == null)
                message = string.Empty;
            MessageView.Text = message;
        }

        public void Confirm()
        {
            Close("POSITIVE");
        }

        public void Cancel()
        {
            Close("NEGATIVE");
        }

        public override void OnBackButtonPressed()
        {
            Cancel();
        }
    }
}
