/*
 * Base for single motors. Update calls UpdateAxis for X and/or Y according to the Axis flags, ORs
 * the results, and returns false for null data. Active is a stored flag that Update does not read,
 * and Stop does nothing unless overridden.
 */
using UnityEngine;

namespace LayoutControl.Motor {
    public abstract class Motor : IMotor {

        private bool _active;

        protected abstract bool UpdateAxis(MotorAxisData axis);
        
        public bool Active {
            get {
                return _active;
            } set {
                _active = value;
            }
        }
        
        private Axis _axis = Axis.XY;

        public Axis Axis {
            get {
                return _axis;
            } set {
                _axis = value;
            }
        }

        public virtual bool Update(MotorData data) {

            if (data == null) {
                return false;
            }

            bool res = false;

            if ((Axis & Axis.X) != 0) {
                res |= UpdateAxis(data.X);
            }

            if ((Axis & Axis.Y) != 0) {
                res |= UpdateAxis(data.Y);
            }

            return res;
        }

        public virtual void Stop() {
        }
    }
}
