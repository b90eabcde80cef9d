/*
 * Groups string constants by kind into static classes: prefab paths, scene names, shader paths,
 * social placement ids with their links, and music and sound clip paths. Nothing here loads
 * anything. Each value is a const, so it is copied into calling code at compile time, and a change
 * takes effect only where that code is rebuilt. The compiler never checks these strings against
 * real assets, so a renamed or moved asset shows up only as a failed lookup wherever the string is
 * used.
 */
namespace PixelArt {
  /// <summary>
  /// Paths are relative, use forward slashes and carry no file extension; most sit one level below
  /// a category folder such as MainMenu or Gameplay.
  /// </summary>
  public static class Prefabs {
    public const string VerticalPage                          = "Prefabs/MainMenu/VerticalPage";
    public const string ImagePanel                            = "Prefabs/MainMenu/ImagePanel";
    public const string EmptyMyWorksPanel                     = "Prefabs/MainMenu/EmptyMyWorksPanel";
    public const string ImagePreview2D                        = "Prefabs/MainMenu/ImagePreview2D";
    public const string ImagePreview3D                        = "Prefabs/MainMenu/ImagePreview3D";
    public const string ClearColoringUI                       = "Prefabs/MainMenu/ClearColoringUI";
    public const string FreeAdMark                            = "Prefabs/MainMenu/FreeAdMark";
    public const string ImagePreviewHidedBonus                = "Prefabs/MainMenu/ImagePreviewHidedBonus";
    public const string CamImagePanel                         = "Prefabs/MainMenu/CamImagePanel";
    public const string ColoringResult2D                      = "Prefabs/ColoringResult/ColoringResult2D";
    public const string ColoringResult3D                      = "Prefabs/ColoringResult/ColoringResult3D";
    /// <summary>
    /// Unlike its neighbours, this path has no category subfolder, and the constant name differs
    /// from the last path segment.
    /// </summary>
    public const string ModelCaptureCamera                    = "Prefabs/VoxelModelCapture";
    public const string SelectColorButton                     = "Prefabs/Gameplay/SelectColorButton";
    /// <summary>
    /// The value ends in FlatVoxel, not Voxel; Shaders.Voxel below shares this member name, so
    /// references must name the class.
    /// </summary>
    public const string Voxel                                 = "Prefabs/Model/FlatVoxel";
    public const string MessageBox                            = "Prefabs/ColoringResult/MessageBox";
    public const string Tutorial                              = "Prefabs/Tutorial/TutorialCanvas";
    public const string BoosterIcon                           = "Prefabs/Gameplay/UI/BoosterIcon";
    public const string Anoncer                               = "Prefabs/Gameplay/UI/Anoncer";
  }

  /// <summary>
  /// Values match the member names except for StartingSplash, whose value is Splash, so search by
  /// value, not by name.
  /// </summary>
  public static class Scenes {
    public const string StartingSplash                        = "Splash";
    public const string MainMenu                              = "MainMenu";
    public const string GameplayUI                            = "GameplayUI";
    public const string Gameplay3D                            = "Gameplay3D";
    public const string CameraImport                          = "CameraImport";
    public const string Settings                              = "Settings";
    public const string Waiting                               = "Waiting";
    public const string Message                               = "Message";
    public const string Message2                              = "Message2";
    public const string ConfirmDialog                         = "ConfirmDialog";
    public const string BoosterDialog                         = "BoosterDialog";
    public const string PremiumDialog                         = "PremiumDialog";
    public const string ForcePremiumDialog                    = "ForcePremiumDialog";
    public const string FirstPremiumDialog                    = "FirstPremiumDialog";
    public const string InfoDailyBonusDialog                  = "InfoDailyBonusDialog";
    public const string TimerDailyBonusDialog                 = "TimerDailyBonusDialog";
    public const string ConsumeDailyBonusDialog               = "ConsumeDailyBonusDialog";
    public const string UnlockItemDialog                      = "UnlockItemDialog";
    public const string SocialDialog                          = "SocialDialog";
    public const string TutorialInvitation                    = "TutorialInvitation";
    public const string RateUs                                = "RateUs";
  }

  /// <summary>
  /// Each shader path comes paired with a Simple variant; the VoxelPainter members map to Paint and
  /// PaintArea, not to paths named after the members.
  /// </summary>
  public static class Shaders {
    public const string Voxel                                 = "Shaders/Voxel";
    public const string VoxelSimple                           = "Shaders/VoxelSimple";
    public const string VoxelPainter                          = "Shaders/Paint";
    public const string VoxelPainterSimple                    = "Shaders/PaintSimple";
    public const string VoxelAreaPainter                      = "Shaders/PaintArea";
    public const string VoxelAreaPainterSimple                = "Shaders/PaintAreaSimple";
    public const string Burst                                 = "Shaders/Burst";
    public const string BurstSimple                           = "Shaders/BurstSimple";
  }

  /// <summary>
  /// Placement ids are the strings "1" and "2", each followed by its matching _URL constant; keep
  /// each pair together when adding placements.
  /// </summary>
  public static class SocialSubscriber {
    public const string PLACEMENT1    = "1";
    public const string PLACEMENT1_URL= "http://instagram.com/sample_artist_one";
    public const string PLACEMENT2    = "2";
    public const string PLACEMENT2_URL= "http://instagram.com/sample_artist_two";
  }

  /// <summary>
  /// Audio paths, like prefab paths, are relative and have no extension; Music and Sound differ
  /// only by folder.
  /// </summary>
  public static class Music {
    public const string MainTheme                             = "Audio/Music/millions_of_pixels";
  }

  public static class Sound {
    public const string Fireworks                             = "Audio/Sound/pixel_art_fireworks_03";
    public const string MenuClick                             = "Audio/Sound/pixel_art_menu_click_01";
    public const string Paint                                 = "Audio/Sound/pixel_art_paint_one_cell_01";
    public const string PowerUpBomb                           = "Audio/Sound/pixel_art_power_up_bomb_03";
    public const string PowerUpMagicWand                      = "Audio/Sound/pixel_art_power_up_zalivka_01";
    public const string PowerUpMenuClick                      = "Audio/Sound/pixel_art_power_up_menu_click_02";
  }
}
