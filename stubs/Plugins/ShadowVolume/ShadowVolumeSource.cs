// Stand-in for the shadow-volume toolkit's ShadowVolumeSource: the light-side settings of the
// shadow volumes (extrusion length and shadow colour). It keeps the values and draws nothing.
using UnityEngine;

public partial class ShadowVolumeSource : MonoBehaviour
{
    public float ExtrudeAmount { get; set; }

    public Color ShadowColor { get; set; }
}
