/*
 * The mesh of the voxels still to paint on the current layer: each shows its number tile (the
 * voxel's sprite) in its colour at full opacity, whatever its painted state.
 */
using UnityEngine;

namespace PixelArt.D3
{
    public class VoxelNumberMesh : VoxelModelMesh
    {
        public VoxelNumberMesh(Vector3Int size, float voxelSize) : base(size, voxelSize)
        {
        }

        public override void AddVoxel(Voxel voxel, int adjacentVoxels)
        {
            AddVoxel(voxel.Position, Voxel.GetVoxelUvs(voxel.Collection, voxel.SpriteName), Voxel.GetVoxelVerticesColor(voxel.Color, true), adjacentVoxels, false);
        }
    }
}
