/*
 * Marker attribute allowed only on methods; it carries no data.
 */
using System;

namespace BitStrap
{
	[AttributeUsage( AttributeTargets.Method )]
	public class ButtonAttribute : Attribute
	{
		
	}
}
