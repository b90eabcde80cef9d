/*
 * Keeps content moving after a gesture ends. Each axis has its own AxisInertion because each
 * instance keeps a single velocity value, and Inertion runs both.
 */
using LayoutControl.Motor;
using UnityEngine;
namespace LayoutControl.Motor {
    public class AxisInertion : Motor {

        public float Attenuation = 10f;
        public float Treshold = 1f;

        public AxisInertion(Axis axis) {
            Axis = axis;
        }

        private float _velocity = 0;

        /// <summary>
        /// In Process it only samples the velocity and changes nothing. In Idle it overwrites
        /// DeltaPosition with velocity * deltaTime and scales the velocity by (1 - Attenuation *
        /// deltaTime). Example: velocity 100, Attenuation 10, dt 0.02: the step is 2 and the
        /// velocity becomes 80. The velocity is zeroed below Treshold or when it changes sign.
        /// </summary>
        protected override bool UpdateAxis(MotorAxisData axis) {
            switch (axis.GestureState) {

                case GestureStateType.Process:
                    _velocity = axis.Content.NextVelocity;
                    return false;

                case GestureStateType.Idle:
                    var deltaTime = axis.Content.DeltaTime;
                    axis.Content.DeltaPosition = _velocity * deltaTime;

                    var oldSign = Mathf.Sign(_velocity);
                    _velocity -= _velocity * Attenuation * deltaTime;
                    if (Mathf.Abs(_velocity) < Treshold) {
                        _velocity = 0;
                    } else if (oldSign != Mathf.Sign(_velocity)) {
                        _velocity = 0;
                    }

                    return axis.Content.DeltaPosition != 0;
            }
            return false;
        }

        public override void Stop() {
            _velocity = 0;
        }
    }

    public class Inertion : IMotor {

        public bool Active {
            get {
                return _X.Active || _Y.Active;
            }
            set {
            }
        }

        public Axis Axis {
            get {
                return Axis.XY;
            }
            set {
            }
        }

        public float Attenuation {
            set {
                _X.Attenuation = value;
                _Y.Attenuation = value;
            }
        }
        private AxisInertion _X = new AxisInertion(Axis.X);
        private AxisInertion _Y = new AxisInertion(Axis.Y);

        public bool Update(MotorData data) {
            bool res = false;
            // |= always evaluates its right side, so Y is updated even when X already changed.
            res |= _X.Update(data);
            res |= _Y.Update(data);
            return res;
        }

        public void Stop() {
            _X.Stop();
            _Y.Stop();
        }
    }
}
