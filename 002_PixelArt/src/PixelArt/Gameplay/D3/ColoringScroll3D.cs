/*
 * Coloring scroll that supplies a new, empty MotorNode every time RootMotor is read, adding no
 * motion of its own.
 */
using UnityEngine;
using LayoutControl;
using LayoutControl.Motor;
using Tween;
using Hive;
using PixelArt.Gameplay;

namespace PixelArt.Gameplay.D3
{
    public class ColoringScroll3D : BaseColoringScroll
    {
        protected override MotorNode RootMotor
        {
            get
            {
                return new MotorNode();
            }
        }
    }
}
