using System;
using UnityEngine;

namespace Tween
{
    // An instant tween that calls an action once each time it is started and updated. With
    // catchExceptions an exception from the action is logged and the tween goes on; otherwise it
    // reaches TweenManager, which logs it and drops the whole tween.
    public class InvokeAction : TweenInterval
    {
        private Action _action;
        private bool _catchExceptions;
        private bool _invoked;

        public InvokeAction(Action action, bool catchExceptions = true) : base(0)
        {
            _action = action;
            _catchExceptions = catchExceptions;
        }

        protected internal override void Start(ITarget target)
        {
            base.Start(target);

            _invoked = false;
        }

        protected internal override void Update(float f)
        {
            if (_invoked)
                return;
            _invoked = true;
            if (!_catchExceptions)
            {
                _action();
                return;
            }
            try
            {
                _action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
