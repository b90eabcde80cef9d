// Stand-in for the shadow-volume toolkit's ShadowVolume: a component that renders a shadow from a
// mesh. It keeps the mesh it is given and draws nothing.
using UnityEngine;

public partial class ShadowVolume : MonoBehaviour
{
    public Mesh ShadowMesh { get; set; }
}
