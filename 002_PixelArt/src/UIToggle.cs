/*
 * A Button whose press flips a checkmark sprite. The sprite's active state is the stored value.
 */
using TouchScript.Gestures.Base;
using UnityEngine;

public class UIToggle : Button
{
	[SerializeField]
	private tk2dSprite _checked;

	public bool Enabled
	{
		get
		{
			return _checked.gameObject.activeSelf;
		}
		set
		{
			_checked.gameObject.SetActive(value);
		}
	}

	void Start()
	{
		OnPressed += (object sender, System.EventArgs args) => Enabled = !Enabled;
	}
}
