/*
 * A rect mesh that shows a texture: it draws with its own copy of its material (Unity's
 * Unlit/Transparent when none is set) carrying the texture.
 */
using UnityEngine;

namespace Hive.RectGraphics
{
    public class TextureMesh : RectMesh
    {
        [SerializeField]
        private Texture _texture;

        private Material _instance;

        public Texture Texture
        {
            get { return _texture; }
            set
            {
                if (_texture == value)
                    return;
                _texture = value;
                MarkRebuild(DityFlag.Texture);
            }
        }

        protected override Material MainMaterial
        {
            get
            {
                if (_instance == null)
                {
                    var source = base.MainMaterial;
                    _instance = source != null ? new Material(source) : new Material(Shader.Find("Unlit/Transparent"));
                }
                _instance.mainTexture = _texture;
                return _instance;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_instance != null)
                _instance.SafeDestroy();
        }
    }
}
