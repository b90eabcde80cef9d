// Stand-in for Unity's UI layout: ILayoutElement, LayoutGroup, GridLayoutGroup (cells placed as
// Unity places them for the default upper-left start, horizontal axis, flexible column count),
// LayoutRebuilder and RectOffset. Layout runs at once when it is marked dirty, not at the next
// canvas update.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [System.Serializable]
    public partial class RectOffset
    {
        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }

        public int horizontal
        {
            get { return left + right; }
        }

        public int vertical
        {
            get { return top + bottom; }
        }
    }

    public sealed partial class RectTransform
    {
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchorValue = end ? 1f : 0f;
            var anchor = anchorMin;
            anchor[axis] = anchorValue;
            anchorMin = anchor;
            anchor = anchorMax;
            anchor[axis] = anchorValue;
            anchorMax = anchor;
            var delta = sizeDelta;
            delta[axis] = size;
            sizeDelta = delta;
            var position = anchoredPosition;
            position[axis] = end ? -inset - size * (1f - pivot[axis]) : inset + size * pivot[axis];
            anchoredPosition = position;
        }
    }
}

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
    }

    [DisallowMultipleComponent]
    [ExecuteAlways]
    [RequireComponent(typeof(RectTransform))]
    public abstract partial class LayoutGroup : UIBehaviour
    {
        /// <summary>
        /// Unlike Unity's LayoutGroup, this class does not implement ILayoutElement, so it gives no
        /// min, preferred or flexible sizes to an enclosing layout.
        /// </summary>
        [SerializeField] private RectOffset _padding = new RectOffset();
        [SerializeField] private TextAnchor _childAlignment = TextAnchor.UpperLeft;

        public RectOffset padding
        {
            get { return _padding; }
            set { _padding = value; SetDirty(); }
        }

        public TextAnchor childAlignment
        {
            get { return _childAlignment; }
            set
            {
                if (_childAlignment == value)
                    return;
                _childAlignment = value;
                SetDirty();
            }
        }

        protected RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        /// <summary>
        /// Unity's rectChildren also leaves out children whose layout element is set to ignore
        /// layout, and it fills a cached list during layout input; this stub keeps every active
        /// RectTransform child and builds a new list on each read.
        /// </summary>
        protected List<RectTransform> rectChildren
        {
            get
            {
                var children = new List<RectTransform>();
                foreach (Transform child in transform)
                    if (child is RectTransform rect && child.gameObject.activeInHierarchy)
                        children.Add(rect);
                return children;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            SetDirty();
        }

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();

        protected void SetDirty()
        {
            if (IsActive())
                LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float requiredSpace = requiredSpaceWithoutPadding + (axis == 0 ? _padding.horizontal : _padding.vertical);
            float surplusSpace = rectTransform.rect.size[axis] - requiredSpace;
            float alignment = (axis == 0 ? (int)_childAlignment % 3 : (int)_childAlignment / 3) * 0.5f;
            return (axis == 0 ? _padding.left : _padding.top) + surplusSpace * alignment;
        }

        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect == null)
                return;
            var before = rect.rect.size;
            rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);
            if (rect.rect.size != before)
                foreach (var behaviour in rect.GetComponents<UIBehaviour>())
                    if (behaviour.IsActive())
                        behaviour.SendDimensionsChange();
        }
    }

    public partial class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] private Vector2 _cellSize = new Vector2(100f, 100f);
        [SerializeField] private Vector2 _spacing = Vector2.zero;

        public Vector2 cellSize
        {
            get { return _cellSize; }
            set
            {
                if (_cellSize == value)
                    return;
                _cellSize = value;
                SetDirty();
            }
        }

        public Vector2 spacing
        {
            get { return _spacing; }
            set
            {
                if (_spacing == value)
                    return;
                _spacing = value;
                SetDirty();
            }
        }

        public override void SetLayoutHorizontal()
        {
            SetCellsAlongAxis(0);
        }

        public override void SetLayoutVertical()
        {
            SetCellsAlongAxis(1);
        }

        private void SetCellsAlongAxis(int axis)
        {
            var children = rectChildren;
            if (children.Count == 0)
                return;
            var size = rectTransform.rect.size;
            int cellCountX = _cellSize.x + _spacing.x <= 0f
                ? int.MaxValue
                : Mathf.Max(1, Mathf.FloorToInt((size.x - padding.horizontal + _spacing.x + 0.001f) / (_cellSize.x + _spacing.x)));
            int cellCountY = _cellSize.y + _spacing.y <= 0f
                ? int.MaxValue
                : Mathf.Max(1, Mathf.FloorToInt((size.y - padding.vertical + _spacing.y + 0.001f) / (_cellSize.y + _spacing.y)));
            int perRow = cellCountX;
            int usedX = Mathf.Clamp(cellCountX, 1, children.Count);
            int usedY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(children.Count / (float)perRow));
            var required = new Vector2(usedX * _cellSize.x + (usedX - 1) * _spacing.x, usedY * _cellSize.y + (usedY - 1) * _spacing.y);
            float start = GetStartOffset(axis, required[axis]);
            for (int i = 0; i < children.Count; i++)
            {
                int cell = axis == 0 ? i % perRow : i / perRow;
                SetChildAlongAxis(children[i], axis, start + (_cellSize[axis] + _spacing[axis]) * cell, _cellSize[axis]);
            }
        }
    }

    public static partial class LayoutRebuilder
    {
        private static bool _rebuilding;

        // Lays out from the topmost enclosing layout group down through rect's hierarchy, parents
        // before children, every horizontal pass before the vertical ones, as Unity's rebuild does.
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null || _rebuilding)
                return;
            var root = rect;
            while (root.parent is RectTransform parent && parent.GetComponent<LayoutGroup>() is LayoutGroup group && group.IsActive())
                root = parent;
            _rebuilding = true;
            try
            {
                Apply(root, 0);
                Apply(root, 1);
            }
            finally
            {
                _rebuilding = false;
            }
        }

        /// <summary>
        /// Only LayoutGroup components are driven here. Unity's rebuild also gathers the layout
        /// inputs of every ILayoutElement before setting positions, and it also runs other layout
        /// controllers, such as ContentSizeFitter.
        /// </summary>
        private static void Apply(Transform node, int axis)
        {
            if (!node.gameObject.activeInHierarchy)
                return;
            foreach (var group in node.GetComponents<LayoutGroup>())
                if (group.IsActive())
                {
                    if (axis == 0)
                        group.SetLayoutHorizontal();
                    else
                        group.SetLayoutVertical();
                }
            foreach (Transform child in node)
                Apply(child, axis);
        }
    }
}
