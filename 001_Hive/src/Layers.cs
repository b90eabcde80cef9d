/*
 * Unity layer indices; the mask for one is 1 << value, e.g. Dialogs 8 gives 256.
 */
using UnityEngine;

public enum Layers
{
  Default = 0,
  Dialogs = 8,
  Shared = 9,
  ParticlePhysix = 10,
  VoxelModel = 11
}
