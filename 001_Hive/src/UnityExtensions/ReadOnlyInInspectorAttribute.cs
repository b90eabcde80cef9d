/*
 * Empty PropertyAttribute subclass that serves only as a field marker.
 */
using UnityEngine;

namespace UnityExtensions{
	public class ReadOnlyInInspectorAttribute : PropertyAttribute
	{
	}

}
