/*
 * Multiplies a non-zero rotation delta by Koef on each handled axis, and reports a change even
 * when Koef is 1.
 */
using UnityEngine;

namespace LayoutControl.Motor {
    public class RotationFriction : Motor {

        public float Koef = 1;
        
        protected override bool UpdateAxis(MotorAxisData axis) {

            if (axis.Content.DeltaRotation != 0) {
                axis.Content.DeltaRotation *= Koef;
                return true;
            }

            return false;
        }
    }
}
