/*
 * Switches between pages so that only the last page shown stays active.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PixelArt.MainMenu
{
	public class MMPage : MonoBehaviour
	{

	    public List<RectTransform> Tabs;

		private RectTransform _selected;

		public void Show(RectTransform page, bool force = false)
		{
			// A null page is ignored and the current page stays shown; showing the selected page
			// again hides it and then reactivates it.
			if (page != null)
			{
				Hide(_selected);
			    page.gameObject.SetActive(true);
			    _selected = page;
			}
		}

		private void Hide(RectTransform page)
		{
			if (page != null)
			{
			    page.gameObject.SetActive(false);
			}
		}
	}
}
