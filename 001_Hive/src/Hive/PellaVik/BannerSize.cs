/*
 * Banner size types with explicit values 0 to 9, so reordering the members leaves their numbers
 * unchanged. The highest value is kGADAdSizeInvalidType.
 */
namespace Hive.PellaVik
{
    public enum BannerSize
    {
        kGADAdSizeBannerType = 0,
        kGADAdSizeLargeBannerType = 1,
        kGADAdSizeMediumRectangleType = 2,
        kGADAdSizeFullBannerType = 3,
        kGADAdSizeLeaderboardType = 4,
        kGADAdSizeSkyscraperType = 5,
        kGADAdSizeSmartBannerPortraitType = 6,
        kGADAdSizeSmartBannerLandscapeType = 7,
        kGADAdSizeFluidType = 8,
        kGADAdSizeInvalidType = 9
    }
}
