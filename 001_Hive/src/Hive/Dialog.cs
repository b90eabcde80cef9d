/*
 * Runs a dialog scene's root component and sends its close requests to DialogManager. When the
 * dialog starts, its canvas is drawn by the game's dialog camera at the dialog depth. When the
 * scene loads, the out transition is pointed at the same scene and bound to this component. Close
 * records a result string in the shared DialogIntention and asks DialogManager to unload the
 * scene, which later reports that result to the intention's handler.
 */
using UnityEngine.SceneManagement;

namespace Hive
{
    public class Dialog : RootObject
    {
        public const string RES_POSITIVE = "POSITIVE";
        public const string RES_NEGATIVE = "NEGATIVE";
        public const string RES_CANCELED = "CANCELED";

        public DialogIntention Intention;

        /// <summary>
        /// Guards only the parameterless Close, so a back press or a second call is ignored.
        /// Close(string) itself can still run more than once.
        /// </summary>
        private bool _isClosing;

        protected override void Start()
        {
            base.Start();
            Canvas.worldCamera = Game.Instance.DialogCamera;
            Canvas.planeDistance = Game.DialogsDepthShift;
        }

        public override void OnLoaded(object data)
        {
            base.OnLoaded(data);
            // Copying the scene name from the in transition makes the out transition unload the
            // same scene that was loaded.
            Intention.OutTransition.SceneName = Intention.InTransition.SceneName;
            Intention.OutTransition.BindRootComponent(this);
        }

        public virtual void OnShown() { }
        public virtual void OnBeforeDestroy() { }

        /// <summary>
        /// Closes with whatever Result the intention already holds, which is RES_CANCELED unless
        /// something stored another value.
        /// </summary>
        public void Close()
        {
            if (_isClosing)
            {
                return;
            }

            _isClosing = true;
            Close(Intention.Result);
        }

        public virtual void Close(string result)
        {
            if (Intention == null)
            {
                return;
            }

            Intention.Result = result;

            // Without an out transition, an immediate transition is built for this dialog's own
            // scene. Having neither transition is treated as a broken setup and throws.
            if (Intention.OutTransition == null)
            {
                if (Intention.InTransition != null)
                {
                    DialogManager.Instance.CloseDialog(new ImmediateSceneTransition(gameObject.scene));
                }
                else
                {
                    throw new System.NullReferenceException("Missed bouth transitions in '" + name + "' dialog. Something went defenitely NOT right!");
                }
            }
            else
            {
                DialogManager.Instance.CloseDialog(Intention.OutTransition);
            }
        }

        public override void OnBackButtonPressed()
        {
            Close();
        }
    }

    /// <summary>
    /// Dialog callback carrying the sending Dialog and its string result.
    /// </summary>
    public delegate void DialogHandler(Dialog sender, string result);
}
