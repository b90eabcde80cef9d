/// <summary>
/// Бэкэнд тени.
/// </summary>
public enum ShadowVolumeBackend {
  StencilBuffer, 
  StencilBufferNoTwoSided, 
  AlphaChannel,
  AlphaChannelNoBlendOp, 
  Disabled
}
