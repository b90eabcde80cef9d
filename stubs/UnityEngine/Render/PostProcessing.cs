// Stand-in for Unity's Post-processing Stack (v1): the behaviour and its profile of effect models
// keep their settings; no effect is rendered. MaterialFactory is the project's own file.
using System;

namespace UnityEngine.PostProcessing
{
    public partial class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public partial class PostProcessingProfile : ScriptableObject
    {
        public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
        public DepthOfFieldModel depthOfField = new DepthOfFieldModel();
        public BloomModel bloom = new BloomModel();
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
        public GrainModel grain = new GrainModel();
    }

    [Serializable]
    public abstract class PostProcessingModel
    {
        public bool enabled { get; set; }
    }

    [Serializable]
    public class AmbientOcclusionModel : PostProcessingModel
    {
    }

    [Serializable]
    public class DepthOfFieldModel : PostProcessingModel
    {
        public Settings settings { get; set; } = new Settings { focusDistance = 10f, aperture = 5.6f };

        [Serializable]
        public struct Settings
        {
            public float focusDistance;
            public float aperture;
        }
    }

    [Serializable]
    public class BloomModel : PostProcessingModel
    {
        public Settings settings { get; set; } = new Settings { bloom = new BloomSettings { intensity = 0.5f, threshold = 1.1f, softKnee = 0.5f, radius = 4f } };

        [Serializable]
        public struct BloomSettings
        {
            public float intensity;
            public float threshold;
            public float softKnee;
            public float radius;
        }

        [Serializable]
        public struct Settings
        {
            public BloomSettings bloom;
        }
    }

    [Serializable]
    public class ChromaticAberrationModel : PostProcessingModel
    {
        public Settings settings { get; set; } = new Settings { intensity = 0.1f };

        [Serializable]
        public struct Settings
        {
            public float intensity;
        }
    }

    [Serializable]
    public class GrainModel : PostProcessingModel
    {
        public Settings settings { get; set; } = new Settings { intensity = 0.5f };

        [Serializable]
        public struct Settings
        {
            public float intensity;
        }
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            // Calls Object.Destroy every time, with no null check; the package's GraphicsUtils
            // skips null and, in the editor outside play mode, uses DestroyImmediate.
            Object.Destroy(obj);
        }
    }
}
