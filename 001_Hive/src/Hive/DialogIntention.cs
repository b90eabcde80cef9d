/*
 * Describes one request to show a dialog: the scene name, the transitions that load and unload it,
 * the result string, a result callback and a cancellation flag. DialogManager reads and writes
 * these fields as the dialog is queued, shown, hidden and closed. The generic subclass builds both
 * transitions from given types, picks their sounds and hooks OnShown onto the load's completion.
 */
using UnityEngine;

namespace Hive
{
    public class DialogIntention
    {
        /// <summary>
        /// DialogManager drops any intention not marked No. Silent drops it without a callback.
        /// CancelAndResult calls ResultHandler with Result.
        /// </summary>
        public enum Cancel
        {
            No,
            Silent,
            CancelAndResult
        }

        public string Name;
        public SceneTransition InTransition;
        public SceneTransition OutTransition;
        /// <summary>
        /// Stays "canceled" unless the dialog or caller stores another result, so a plain Close
        /// reports a cancel.
        /// </summary>
        public string Result = Dialog.RES_CANCELED;
        public DialogHandler ResultHandler;

        /// <summary>
        /// Filled in by DialogManager once the scene loads. It stays null for intentions that are
        /// still queued.
        /// </summary>
        public Dialog Dialog;

        public Cancel Cancelation;

        /// <summary>
        /// Only sets the flag. The manager acts on it when it dequeues the intention or pops it
        /// from the hidden stack.
        /// </summary>
        public void CancelDialog(bool invokeResult = true)
        {
            Cancelation = invokeResult ? Cancel.CancelAndResult : Cancel.Silent;
        }
    }


    public class DialogIntention<TIn, TOut> : DialogIntention where TIn : SceneTransition, new() where TOut : SceneTransition, new()
    {
        public DialogIntention(string dialog,
                              object inData = null,
                              DialogHandler result = null,
                              string defaultResult = Dialog.RES_CANCELED,
                              SceneLoadedHandler onOpened = null,
                              SceneLoadedHandler onClose = null,
                              string inSfx = null,
                              string outSfx = null)
        {
            Name = dialog;
            Result = defaultResult;
            InTransition = new TIn()
            {
                SceneName = dialog,
                Data = inData,
                Sfx = inSfx == null && Game.DefaultDialogOpenSfxs != null && Game.DefaultDialogOpenSfxs.Count > 0 ? Game.DefaultDialogOpenSfxs[Help.Random.Next(Game.DefaultDialogOpenSfxs.Count)] : inSfx == string.Empty ? null : SoundManager.Instance.GetClip(inSfx)
            };
            // onOpened is subscribed before the OnShown lambda, so with an ordinary multicast
            // event it runs first.
            InTransition.Completed += onOpened;
            InTransition.Completed += scene =>
                                   {
                                       var d = scene.GetRootComponent<Dialog>();

                                       if (d != null)
                                       {
                                           d.OnShown();
                                       }
                                   };
            // The out transition gets no Data; only the in transition carries inData into the
            // dialog scene.
            OutTransition = new TOut()
            {
                SceneName = dialog,
                Sfx = outSfx == null && Game.DefaultDialogCloseSfxs != null && Game.DefaultDialogCloseSfxs.Count > 0 ? Game.DefaultDialogCloseSfxs[Help.Random.Next(Game.DefaultDialogCloseSfxs.Count)] : outSfx == string.Empty ? null : SoundManager.Instance.GetClip(outSfx)
            };
            OutTransition.Completed += onClose;
            ResultHandler = result;
        }
    }
}
