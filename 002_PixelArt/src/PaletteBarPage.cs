/*
 * Groups palette color buttons into one page of a paged palette bar, and turns any button's
 * selection into a page-level OnSelect event so the owner can scroll to that page. Init sets the
 * grid cell size and stretches the page to its parent's rect. Attach links each button back to its
 * page. Selection is stored either in one static slot shared by every page or in a slot for this
 * page alone, depending on UseLocalSelection.
 */
using PixelArt.Gameplay;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PaletteBarPage : MonoBehaviour
{
    public Transform Content;
    public GridLayoutGroup Grid;

    /// <summary>
    /// This static slot is shared by all pages. Other code reads it as the palette's current
    /// selection.
    /// </summary>
    public static SelectColorButton SelectedInst { get; private set; }
    public SelectColorButton SelectedLocal { get; private set; }

    public SelectColorButton CurrentSelection
    {
        get => UseLocalSelection ? SelectedLocal : SelectedInst;

        set
        {
            if (UseLocalSelection)
            {
                SelectedLocal = value;
            }
            else
            {
                SelectedInst = value;
            }
        }
    }

    public bool UseLocalSelection { get; set; }

    /// <summary>
    /// Raised with this page whenever any attached button raises its own OnSelect.
    /// </summary>
    public event Action<PaletteBarPage> OnSelect;

    private List<SelectColorButton> _buttons = new List<SelectColorButton>();

    public void Init(float buttonWidth, float buttonHeight)
    {
        Grid.cellSize = new Vector2(buttonWidth, buttonHeight);
        Vector2 pageSize = (transform.parent as RectTransform).rect.size;

        RectTransform rt = transform as RectTransform;
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, pageSize.x);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, pageSize.y);
    }

    public void Attach(SelectColorButton button)
    {
        button.PaletteBarPage = this;
        _buttons.Add(button);
        button.OnSelect += OnSelectButton;
    }

    /// <summary>
    /// Unsubscribes from every attached button so that buttons outliving this page no longer call
    /// back into it. Buttons that are already destroyed compare equal to null and are skipped.
    /// </summary>
    private void OnDestroy()
    {
        foreach (var button in _buttons)
        {
            if (button != null)
            {
                button.OnSelect -= OnSelectButton;
            }
        }
    }

    private void OnSelectButton(SelectColorButton target)
    {
        if (OnSelect != null)
        {
            OnSelect(this);
        }
    }
}
