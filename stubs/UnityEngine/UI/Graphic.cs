// Stand-in for Unity's Graphic family (Graphic, MaskableGraphic, Image, RawImage, Text): they keep
// their colour, material, texture and text; the canvas draws nothing, so marking a graphic dirty
// asks for no rebuild.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    [ExecuteAlways]
    public abstract partial class Graphic : UIBehaviour
    {
        protected static Texture2D s_WhiteTexture = Texture2D.whiteTexture;

        [SerializeField] private Material _material;
        [SerializeField] private Color _color = Color.white;
        private RectTransform _rectTransform;

        public virtual Color color
        {
            get { return _color; }
            set
            {
                if (_color == value)
                    return;
                _color = value;
                SetVerticesDirty();
            }
        }

        public virtual Material material
        {
            // Gives null when no material is set; Unity's Graphic gives its default UI material
            // then.
            get { return _material; }
            set
            {
                if (_material == value)
                    return;
                _material = value;
                SetMaterialDirty();
            }
        }

        public virtual Texture mainTexture
        {
            get { return s_WhiteTexture; }
        }

        public RectTransform rectTransform
        {
            get { return _rectTransform != null ? _rectTransform : (_rectTransform = GetComponent<RectTransform>()); }
        }

        public virtual void SetVerticesDirty()
        {
        }

        public virtual void SetMaterialDirty()
        {
        }

        public Rect GetPixelAdjustedRect()
        {
            // Always the raw rect with no pixel snapping; Unity snaps it when the canvas is pixel
            // perfect in a screen-space mode.
            return rectTransform.rect;
        }

        // Unity's default mesh: one quad over the rect in the graphic's colour.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public abstract partial class MaskableGraphic : Graphic
    {
    }

    public partial class Image : MaskableGraphic
    {
    }

    public partial class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture _texture;

        public Texture texture
        {
            get { return _texture; }
            set
            {
                if (_texture == value)
                    return;
                _texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        public override Texture mainTexture
        {
            // With no texture set this gives the white texture at once; Unity's RawImage first
            // tries the material's main texture.
            get { return _texture != null ? _texture : s_WhiteTexture; }
        }
    }

    public partial class Text : MaskableGraphic
    {
        [SerializeField] private string _text = string.Empty;

        public virtual string text
        {
            get { return _text; }
            set
            {
                value = value ?? string.Empty;
                if (_text == value)
                    return;
                _text = value;
                SetVerticesDirty();
            }
        }
    }
}
