/*
 * Restores a 3D view by resetting the GameField3D model pose when one exists and finishes at once
 * with no animation, so StopRestore has nothing of its own to cancel.
 */
using UnityEngine;

namespace PixelArt.Gameplay
{
    public class ScrollD3DefaultState : ScrollDefaultState
    {
        public override void Shot()
        {
            base.Shot();
        }

        public override bool RestoreDefaultState()
        {
            if (!base.RestoreDefaultState())
            {
                return false;
            }
            if (GameField3D.IsCreated)
            {
                GameField3D.Instance.ResetModelPose();
            }
            EndRestore();
            return true;
        }

        public override void StopRestore()
        {
            base.StopRestore();
        }
    }
}
