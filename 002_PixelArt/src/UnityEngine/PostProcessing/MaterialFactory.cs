/*
 * Caches one post-processing material per shader name so each shader gets a single material. Get
 * creates the material the first time a name is asked for and returns the cached one after that.
 * Dispose destroys every cached material and empties the cache.
 */
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : System.IDisposable
    {
        private Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            // The full shader name is the key, so the material's display name is used only for
            // labelling. For "Hidden/Post FX/Bloom" the name is "PostFX - Bloom". A name with no
            // slash makes LastIndexOf return -1, so Substring(0) keeps the whole name.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);
                if (shader == null)
                    throw new System.ArgumentException(string.Format("Shader not found ({0})", shaderName));

                // DontSave keeps the material out of saved scenes and out of automatic unloading,
                // so only Dispose frees it.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };
                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            foreach (var mat in m_Materials.Values)
                GraphicsUtils.Destroy(mat);

            // Clearing lets the factory be used again, and the next Get builds fresh materials.
            m_Materials.Clear();
        }
    }
}
