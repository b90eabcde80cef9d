/*
 * The spinner over a voxel preview while its model is being built: shown while loading, hidden
 * when done.
 */
using UnityEngine;

namespace PixelArt.D3
{
    public class VoxelModelLoadingWaiter : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
