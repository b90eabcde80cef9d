/*
 * Cancels movement and zoom: on each handled axis it resets the position delta to 0 and the scale
 * delta to 1. It reports a change only when one of them was not already neutral.
 */
using UnityEngine;
namespace LayoutControl.Motor {
    public class LockMotor : Motor {

        protected override bool UpdateAxis(MotorAxisData axis) {

            var changed = false;
            if (axis.Content.DeltaPosition != 0) {
                axis.Content.DeltaPosition = 0;
                changed = true;
            }

            if (axis.Content.DeltaScale != 1) {
                axis.Content.DeltaScale = 1;
                changed = true;
            }
            
            return changed;
        }
    }
}
