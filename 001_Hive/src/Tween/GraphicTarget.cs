/*
 * Tweens the color of the Graphic on the same GameObject, which is found on first access and then
 * cached.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tween
{
	public sealed class GraphicTarget : TweenTarget
	{
		private Graphic _target;

		public Graphic Target
		{
			get
			{
				if (_target == null)
					_target = gameObject.GetComponent<Graphic>();
				return _target;
			}
		}

		public override Color Color { get { return Target.color; } set { Target.color = value; } }
	}
}
