/*
 * A colouring's voxel model shown in a dialog: LoadModel builds the finished model of the item, drawn
 * with the given material when one is set (a black one gives the silhouette of a locked picture).
 */
using UnityEngine;

namespace PixelArt.D3
{
    public class VoxelModelPreview : MonoBehaviour
    {
        public VoxelModel Model;
        public Material Material;

        public void LoadModel(string id)
        {
            Model.Create(ListColoring.GetById(id), false, true);
            if (Material != null)
                Model.MeshRenderer.sharedMaterial = Material;
        }
    }
}
