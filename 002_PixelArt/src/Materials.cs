/*
 * The materials the voxel models, painters, effects and floors share. Each is made once from its
 * shader (Resources/Shaders) or material asset (Resources/Materials). UpdateShaders switches the
 * lit materials between the lit and the simple shader of Shaders (Def.cs): lit when the player turned
 * the light on, and always lit while a finished picture is published.
 */
using PixelArt;
using UnityEngine;

public static class Materials
{
    private static Material _mainMaterial;
    private static Material _areaPainterMaterial;
    private static Material _burstMaterial;
    private static Material _areaPainterMaterial2D;
    private static Material _blackMaterial;
    private static Material _modelFloorMaterial;

    public static Material MainMaterial
    {
        get { return _mainMaterial ?? (_mainMaterial = FromShader(Shaders.Voxel)); }
    }

    public static Material AreaPainterMaterial
    {
        get { return _areaPainterMaterial ?? (_areaPainterMaterial = FromShader(Shaders.VoxelAreaPainter)); }
    }

    public static Material BurstMaterial
    {
        get { return _burstMaterial ?? (_burstMaterial = FromShader(Shaders.Burst)); }
    }

    public static Material AreaPainterMaterial2D
    {
        get { return _areaPainterMaterial2D ?? (_areaPainterMaterial2D = FromAsset("Materials/PaintArea2D")); }
    }

    public static Material BlackMaterial
    {
        get { return _blackMaterial ?? (_blackMaterial = FromAsset("Materials/Black")); }
    }

    public static Material ModelFloorMaterial
    {
        get { return _modelFloorMaterial ?? (_modelFloorMaterial = FromAsset("Materials/ModelFloor")); }
    }

    public static void UpdateShaders(bool publishing = false)
    {
        bool lit = publishing || GameData.Instance.LightEnabled;
        MainMaterial.shader = Resources.Load<Shader>(lit ? Shaders.Voxel : Shaders.VoxelSimple);
        AreaPainterMaterial.shader = Resources.Load<Shader>(lit ? Shaders.VoxelAreaPainter : Shaders.VoxelAreaPainterSimple);
        BurstMaterial.shader = Resources.Load<Shader>(lit ? Shaders.Burst : Shaders.BurstSimple);
    }

    private static Material FromShader(string path)
    {
        return new Material(Resources.Load<Shader>(path));
    }

    private static Material FromAsset(string path)
    {
        return new Material(Resources.Load<Material>(path));
    }
}
