/*
 * Property attribute that holds an optional Label string, null when omitted.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{
	public string Label;

	public EnumFlagsAttribute( string label = null )
	{
		Label = label;
	}
}
