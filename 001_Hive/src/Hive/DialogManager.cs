/*
 * Shows dialog scenes one at a time and keeps a shade and an audio lowpass on while any dialog is
 * pending. OpenDialog intentions go to a priority queue and interrupt the active dialog by hiding
 * it onto a stack. QueueDialog intentions wait in a basic queue until the manager is idle.
 * OpenNext picks work in this order: priority queue, then hidden dialogs (restored most recent
 * first), then the basic queue. Update calls OpenNext whenever no dialog is active and no
 * transition runs. _activeTransition is non-null while a load, hide or unload is in progress, and
 * the transition callbacks clear it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Hive
{
    [AddComponentMenu("Hive/Managers/Dialog Manager")]
    [DisallowMultipleComponent]
    public class DialogManager : MonoBehaviour
    {
        #region Instance

        /// <summary>
        /// Created on first access through Game.InitSingleton and cached afterwards.
        /// </summary>
        private static DialogManager _instance;

        public static DialogManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Game.InitSingleton<DialogManager>();
                }

                return _instance;
            }
        }

        #endregion

        public DialogShade Shade;

        private Queue<DialogIntention> _queue;
        private Queue<DialogIntention> _priorityQueue;
        /// <summary>
        /// Dialogs hidden by a priority open. They stay loaded and are shown again once the
        /// priority queue is empty.
        /// </summary>
        private Stack<Dialog> _hidedDialogs;
        private Dialog _activeDialog;
        private SceneTransition _activeTransition;

        /// <summary>
        /// Counts both queues plus the active dialog, but not hidden dialogs. For example, two
        /// queued, one priority and an active dialog give 4.
        /// </summary>
        public int TotalDialogs
        {
            get
            {
                return _queue.Count + _priorityQueue.Count + (_activeDialog ? 1 : 0);
            }
        }

        #region MonoBehaviour

        private void Awake()
        {
            _queue = new Queue<DialogIntention>();
            _priorityQueue = new Queue<DialogIntention>();
            _hidedDialogs = new Stack<Dialog>();
        }

        /// <summary>
        /// Polling each frame is what picks up the next dialog after a close. OnOutTransitionEnd
        /// clears the state but does not call OpenNext itself.
        /// </summary>
        private void Update()
        {
            if (_activeDialog != null || _activeTransition != null)
            {
                return;
            }

            OpenNext();
        }

        #endregion

        #region Publlic API

        /// <summary>
        /// When idle it goes straight through OpenDialog. Otherwise it waits its turn and never
        /// interrupts the active dialog.
        /// </summary>
        public void QueueDialog(DialogIntention intention)
        {
            if (_activeDialog == null && _activeTransition == null)
            {
                OpenDialog(intention);
            }
            else
            {
                _queue.Enqueue(intention);
            }
        }

        /// <summary>
        /// Enqueues the intention first, so a call made while busy is not lost. It loads later from
        /// OnHideTransitionEnd or Update.
        /// </summary>
        public void OpenDialog(DialogIntention intention)
        {
            _priorityQueue.Enqueue(intention);
            OpenNext();
        }

        /// <summary>
        /// Removing both handlers before adding one leaves exactly one subscription. This matters
        /// because the same out transition object is also used to hide the dialog, with
        /// OnHideTransitionEnd attached.
        /// </summary>
        internal void CloseDialog(SceneTransition outTransition)
        {
            _activeTransition = outTransition;
            outTransition.Completed -= OnOutTransitionEnd;
            outTransition.Completed -= OnHideTransitionEnd;
            outTransition.Completed += OnOutTransitionEnd;
            SceneManager.Instance.UnloadScene(outTransition);
            // The shade is hidden only if nothing waits in either queue or the hidden stack.
            TryToHideShade();
        }

        #endregion

        #region Other

        private void OpenNext()
        {
            var loading = false;

            if (_priorityQueue.Count > 0)
            {
                // Nothing starts while a transition runs. An active transition with no active
                // dialog means a dialog is still loading, which is the case that earns the
                // warning.
                if (_activeTransition != null)
                {
                    if (_activeDialog == null)
                    {
                        Debug.LogWarningFormat("Dialog Manager: Do not open dialogs through the Open method while another dialog is still loading! ({0})", _activeTransition.SceneName);
                    }

                    return;
                }

                // The active dialog is hidden with its own out transition, and the priority
                // intention stays queued. loading stays false here, but TryToHideShade returns
                // early because the priority queue is non-empty.
                if (_activeDialog != null)
                {
                    _activeTransition = _activeDialog.Intention.OutTransition;
                    _hidedDialogs.Push(_activeDialog);
                    _activeDialog.Intention.OutTransition.Completed -= OnOutTransitionEnd;
                    _activeDialog.Intention.OutTransition.Completed -= OnHideTransitionEnd;
                    _activeDialog.Intention.OutTransition.Completed += OnHideTransitionEnd;
                    SceneManager.Instance.HideScene(_activeDialog, _activeTransition);
                }
                else if (CheckPriorityQueue())
                {
                    loading = true;
                }
            }
            else if (CheckHidedDialogs())
            {
                loading = true;
            }
            else if (CheckBasicQueue())
            {
                loading = true;
            }

            if (loading)
            {
                if (!Shade.IsShown)
                {
                    Shade.Show();
                    SoundManager.Instance.Lowpass(true);
                }
            }
            else
            {
                TryToHideShade();
            }
        }

        /// <summary>
        /// Skips cancelled intentions recursively until one loads (true) or the queue runs out
        /// (false).
        /// </summary>
        private bool CheckPriorityQueue()
        {
            if (_priorityQueue.Count == 0)
            {
                return false;
            }

            var intention = _priorityQueue.Dequeue();

            if (!CancelIntention(intention))
            {
                LoadDialog(intention);

                return true;
            }

            return CheckPriorityQueue();
        }

        /// <summary>
        /// Makes the popped dialog active. A cancelled one reports its result unless Silent, has
        /// its scene unloaded, and the next one is tried.
        /// </summary>
        private bool CheckHidedDialogs()
        {
            if (_hidedDialogs.Count == 0)
            {
                return false;
            }

            _activeDialog = _hidedDialogs.Pop();

            switch (_activeDialog.Intention.Cancelation)
            {
                default:
                    SceneManager.Instance.ShowScene(_activeDialog, _activeDialog.Intention.InTransition);
                    return true;
                case DialogIntention.Cancel.Silent:
                case DialogIntention.Cancel.CancelAndResult:
                    if (_activeDialog.Intention.Cancelation != DialogIntention.Cancel.Silent && _activeDialog.Intention.ResultHandler != null)
                    {
                        _activeDialog.Intention.ResultHandler(_activeDialog, _activeDialog.Intention.Result);
                    }

                    // This calls Unity's own SceneManager directly, so neither the out transition
                    // nor OnBeforeDestroy runs for a cancelled hidden dialog.
                    UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(_activeDialog.gameObject.scene);
                    return CheckHidedDialogs();
            }
        }

        private bool CheckBasicQueue()
        {
            if (_queue.Count == 0)
            {
                return false;
            }

            var intention = _queue.Dequeue();

            if (!CancelIntention(intention))
            {
                LoadDialog(intention);
                return true;
            }

            return CheckBasicQueue();
        }

        /// <summary>
        /// The active dialog is not checked. When the last dialog closes with nothing waiting, the
        /// shade hides while its out transition is still running.
        /// </summary>
        private void TryToHideShade()
        {
            if (!Shade.IsShown || _queue.Count > 0 || _priorityQueue.Count > 0 || _hidedDialogs.Count > 0)
            {
                return;
            }

            Shade.Hide();
            SoundManager.Instance.Lowpass(false);
        }

        /// <summary>
        /// Returns true when the intention must be skipped. The handler gets a null sender because
        /// no dialog was ever loaded.
        /// </summary>
        private bool CancelIntention(DialogIntention intention)
        {
            switch (intention.Cancelation)
            {
                default:
                    return false;
                case DialogIntention.Cancel.Silent:
                    return true;
                case DialogIntention.Cancel.CancelAndResult:

                    if (intention.ResultHandler != null)
                    {
                        intention.ResultHandler(null, intention.Result);
                    }

                    return true;
            }
        }

        /// <summary>
        /// When the scene loads, the lambda clears the transition and links dialog and intention
        /// both ways. If the scene has no Dialog root, _activeDialog stays null and Update moves on
        /// to the next intention.
        /// </summary>
        private void LoadDialog(DialogIntention intention)
        {
            _activeTransition = intention.InTransition;
            intention.InTransition.Loaded += scene =>
            {
                _activeTransition = null;
                var dialog = scene.GetRootComponent<Dialog>();
                intention.Dialog = dialog;

                if (dialog != null)
                {
                    _activeDialog = dialog;
                    dialog.Intention = intention;
                }
            };
            SceneManager.Instance.LoadScene(_activeTransition);
        }

        /// <summary>
        /// State is cleared before OnBeforeDestroy and the handler run, so a handler that queues
        /// another dialog finds the manager idle and opens it at once. Every cancellation mode
        /// except Silent gets its result reported.
        /// </summary>
        private void OnOutTransitionEnd(Scene scene)
        {
            var dialog = _activeDialog;
            _activeDialog = null;
            _activeTransition = null;
            dialog.OnBeforeDestroy();

            if (dialog.Intention.Cancelation != DialogIntention.Cancel.Silent && dialog.Intention.ResultHandler != null)
            {
                dialog.Intention.ResultHandler(dialog, dialog.Intention.Result);
            }
        }

        /// <summary>
        /// The hidden dialog is already on the stack. Clearing the active state lets OpenNext load
        /// the waiting priority intention.
        /// </summary>
        private void OnHideTransitionEnd(Scene scene)
        {
            _activeDialog = null;
            _activeTransition = null;
            OpenNext();
        }

        /// <summary>
        /// Marks every intention with the given name. Queued and hidden ones are acted on when the
        /// manager reaches them. A loading one is marked once its Loaded event fires, and the
        /// active one is closed at once.
        /// </summary>
        public void CloseAll(string name, bool invokeResults = true)
        {
            foreach (var intention in _queue)
            {
                if (intention.Name == name)
                {
                    intention.CancelDialog(invokeResults);
                }
            }

            foreach (var intention in _priorityQueue)
            {
                if (intention.Name == name)
                {
                    intention.CancelDialog(invokeResults);
                }
            }

            foreach (var dialog in _hidedDialogs)
            {
                if (dialog.Intention.Name == name)
                {
                    dialog.Intention.CancelDialog(invokeResults);
                }
            }

            if (_activeTransition != null)
            {
                // This runs after LoadDialog's Loaded lambda, which is subscribed earlier and sets
                // dialog.Intention.
                _activeTransition.Loaded += scene =>
                {
                    var dialog = scene.GetRootComponent<Dialog>();

                    if (dialog != null && dialog.Intention.Name == name)
                    {
                        dialog.Intention.CancelDialog(invokeResults);
                    }
                };
            }
            else if (_activeDialog != null && _activeDialog.Intention.Name == name)
            {
                _activeDialog.Intention.CancelDialog(invokeResults);
                // The flag is set before closing, so OnOutTransitionEnd skips the handler when
                // invokeResults is false.
                _activeDialog.Close();
            }
        }

        #endregion
    }
}
