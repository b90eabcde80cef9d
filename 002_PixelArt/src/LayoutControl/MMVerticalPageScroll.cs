/*
 * Vertical scroll that picks its motor once, on first access. If the content is no taller than the
 * viewport, it gets a node that writes no movement. Otherwise it gets the chain of Y inertia, soft
 * border describer and hard content describer locking the inertia. Init left-aligns the grid when
 * there is a single child and enables the component, and Start puts this object back at x = 0.
 */
using LayoutControl.Motor;
using UnityEngine;
using UnityEngine.UI;

namespace LayoutControl
{
    public class MMVerticalPageScroll : BaseScroll
    {
        private Motor.MotorNode _rootMotor;
        public float SoftBorderOffset = 40;

        protected override Motor.IMotor Motor
        {
            get { return RootMotor; }
        }

        Motor.MotorNode RootMotor
        {
            get
            {
                if (_rootMotor == null)
                {
                    var inertion = new Inertion
                    {
                        Axis = LayoutControl.Motor.Axis.Y,
                        Attenuation = 10
                    };
                    var contentHardDescriber =
                        new ContentHardDescriber();
                    var softDescriber = new SoftDescriber
                    {
                        Axis = LayoutControl.Motor.Axis.Y,
                        Time = .2f,
                        BorderOffset = new Vector4(0, 0, SoftBorderOffset, SoftBorderOffset),
                    };



                    /*занесли сверку со скроллами если 
                     контент по Y меньше, чем скрол 
                     вью, сдвиг выключили*/
                    var isSmallContenSize = ContentRect.size.y <= ScreenRect.size.y;
                    // The choice is cached in _rootMotor, so content that grows or shrinks later
                    // keeps the motor chosen at first access. Equal heights count as small.
                    if (isSmallContenSize)
                    {
                        _rootMotor = new MotorNode
                        (
                            new LockIfSmallContentMotorNode()
                        );
                    }
                    else
                    {
                        var rootNode = new Motor.MotorNode
                            (
                                inertion,
                                softDescriber,
                                new Motor.LockTargetIfActiveMotorNode
                                    (contentHardDescriber)
                                { Target = inertion }
                            );
                        _rootMotor = rootNode;
                    }
                }
                return _rootMotor;
            }
        }

        public void Init()
        {
            // With exactly one child, the grid's child alignment becomes MiddleLeft. Content is
            // expected to carry a GridLayoutGroup.
            if (Content.childCount == 1)
            {
                var grid = Content.GetComponent<GridLayoutGroup>();
                grid.childAlignment = TextAnchor.MiddleLeft;
            }
            this.enabled = true;
        }

        private void Awake()
        {
        }

        protected override void Start()
        {
            var contentPosition = this.transform.localPosition;
            // Only x is reset, and this happens before base.Start runs.
            contentPosition.x = 0;
            this.transform.localPosition = contentPosition;
            base.Start();
        }

        public class LockIfSmallContentMotorNode : Motor.Motor
        {
            protected override bool UpdateAxis(MotorAxisData axis)
            {
                // Every update writes a DeltaPosition of 0 and a DeltaScale of 1, then returns
                // true.
                axis.Content.DeltaPosition = 0;
                axis.Content.DeltaScale = 1;

                return true;
            }
        }

    }
}
