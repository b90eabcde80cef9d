/*
 * Builds and caches the motion logic for a horizontal scroller. Motor, which BaseScroll reads,
 * returns a MotorNode assembled once: an X-axis Inertion, a SoftDescriber with a short spring time
 * and border offsets, and a ContentHardDescriber wrapped in a lock node whose Target is the same
 * Inertion. Start zeroes the local X position before the base setup runs.
 */
using UnityEngine;

using LayoutControl.Motor;

namespace LayoutControl
{
    public class ResultToolScroll : BaseScroll
    {

        /// <summary>
        /// Motor that freezes an axis: every update sets the content's delta position to 0 and
        /// delta scale to 1, so nothing moves or zooms, and returns true.
        /// </summary>
        public class LockIfSmallContentMotorNode : global::LayoutControl.Motor.Motor
        {
            public LockIfSmallContentMotorNode()
            {
            }

            protected override bool UpdateAxis(MotorAxisData axis)
            {
                axis.Content.DeltaPosition = 0;
                axis.Content.DeltaScale = 1;

                return true;
            }

        }


        private MotorNode _rootMotor;
        /// <summary>
        /// Read only when RootMotor is first built, so changing it later has no effect on the
        /// cached motor. With the default, the soft border vector is (0, 0, 40, 40).
        /// </summary>
        public float SoftBorderOffset = 40.0f;
        protected override IMotor Motor
        {
            get { return RootMotor; }
        }
        /// <summary>
        /// Built on first access and kept in _rootMotor, so later calls return the same tree. The
        /// one Inertion instance is both a child of the root node and the Target of the lock node.
        /// </summary>
        private MotorNode RootMotor
        {
            get
            {
                if (_rootMotor == null)
                {
                    Inertion inertion = new Inertion()
                    {
                        Axis = Axis.X,
                        Attenuation = 10
                    };

                    ContentHardDescriber hardDescriber = new ContentHardDescriber();

                    SoftDescriber softDescriber = new SoftDescriber()
                    {
                        Axis = Axis.X,
                        Time = 0.2f,
                        BorderOffset = new Vector4(0, 0, SoftBorderOffset, SoftBorderOffset)
                    };

                    _rootMotor = new MotorNode(inertion, softDescriber, new LockTargetIfActiveMotorNode(hardDescriber) {Target = inertion });
                }


                return _rootMotor;
            }
        }
        protected override void Start()
        {
            // Keeps Y and Z and sets only X to 0. localPosition returns a copy, so the changed
            // value has to be assigned back.
            Vector3 position = transform.localPosition;
            position.x = 0;
            transform.localPosition = position;

            base.Start();
        }

    }
}
