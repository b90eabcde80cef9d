/*
 * Vertical scroll with a motor chain built lazily on first use: Y inertia with attenuation 10, a
 * soft border describer using SoftBorderOffset, and a hard content describer that locks the
 * inertia as its target. Awake moves this object to x = 3000, and Start returns it to x = 0 before
 * calling base.Start. The object therefore sits at the far offset from Awake until its first
 * Start. Init places the content on Y and enables the component.
 */
using LayoutControl.Motor;
using UnityEngine;

namespace LayoutControl
{
    public class MMScroll : BaseScroll
    {
        private Motor.MotorNode _rootMotor;
        /// <summary>
        /// Used only when the motor is first built, so later edits don't change the border.
        /// </summary>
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
                return _rootMotor;
            }
        }

        public void Init()
        {
            // The content starts SoftBorderOffset + 5 up, which is 45 with the default.
            Content.localPosition = new Vector3(0, SoftBorderOffset + 5);
            this.enabled = true;
        }


        private void Awake()
        {
            /*Трюк бага данного скролла. Ставим за пределами экрана чтобы
             головоломки по-наезжали друг на друга*/
            var contentPosition = this.transform.localPosition;
            // Moves this component's own transform, not Content, and keeps y and z.
            contentPosition.x = 3000;
            this.transform.localPosition = contentPosition;


        }

        protected override void Start()
        {
            var contentPosition = this.transform.localPosition;
            // Only x is reset, and it is back at 0 by the time base.Start runs.
            contentPosition.x = 0;
            this.transform.localPosition = contentPosition;
            base.Start();
        }
    }
}
