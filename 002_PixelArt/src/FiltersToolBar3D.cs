/*
 * Holds serialized references to a toolbar scroll and a button transform; Start does nothing.
 */
using PixelArt.Gameplay;
using UnityEngine;

public class FiltersToolBar3D : MonoBehaviour
{
	[SerializeField]
	private SmoothScroll _toolBarScroll;

    [SerializeField]
    private Transform _DOFButton;

    private void Start()
    {

    }
}
