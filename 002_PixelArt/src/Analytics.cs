/*
 * Sends Unity Analytics custom events for gameplay, sharing, filter, subscription, rewarded-ad,
 * tutorial and booster moments. Each public method builds a fresh string-keyed parameter
 * dictionary and passes it to AnalyticsEvent.Custom under a fixed event name, keeping no state
 * between calls. Several events also attach counters read from the saved game data through the
 * static Instance of the storage-file singleton for GameData. Enum arguments are added to the
 * dictionary as enum values, while some flags are turned into text labels first.
 */
using Hive.IO.StorageFiles;
using PixelArt;
using System.Collections.Generic;
using UnityEngine.Analytics;
using static Hive.IO.StorageFiles.StorageFileSingleton<PixelArt.GameData>;
using AnalyticsEvent = UnityEngine.Analytics.AnalyticsEvent;

public static class Analytics
{
    /// <summary>
    /// The flag is reported as the text "Allowed" or "Declined" rather than as a bool.
    /// </summary>
    public static void CameraAcessResult(bool cameraAllowed)
    {
        var eventName = "Notification_Acess_Result";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Result", cameraAllowed ? "Allowed" : "Declined");
        AnalyticsEvent.Custom(eventName, data);
    }

    /// <summary>
    /// Shared body for the fail and completed picture events, which carry the same two parameters
    /// and differ only in event name.
    /// </summary>
    private static void PictureResult(string eventName, string pictureName)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Session Number", Instance.SessionNumber);
        data.Add("Picture Name", pictureName);
        AnalyticsEvent.Custom(eventName, data);
    }

    public static void FailPictureResult(string pictureName)
    {
        PictureResult("Fail_Picture_Result", pictureName);
    }

    public static void ComlitedPictureResult(string pictureName)
    {
        PictureResult("Comlited_Picture_Result", pictureName);
    }

    /// <summary>
    /// Adds the running finished and shared totals from the saved game data next to the share
    /// details. The hashtag flag goes out as a bool, but the filters flag goes out as the text
    /// "Use" or "Skip".
    /// </summary>
    public static void AttemtToShare(string pictureName, SharingDestination sharingDestination, bool hashtagUsed, bool filtersUsed)
    {
        var eventName = "Attemt_to_Share";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Session Number", Instance.SessionNumber);
        data.Add("Picture Name", pictureName);
        data.Add("Finished Count", Instance.FinishedCount);
        data.Add("Shared Count", Instance.SharedCount);
        data.Add("Sharing Destination", sharingDestination);
        data.Add("Hashtag", hashtagUsed);
        data.Add("Filters", (filtersUsed)?"Use":"Skip");
        AnalyticsEvent.Custom(eventName, data);
    }

    /// <summary>
    /// One flag per post-processing effect; FiltersFree and FiltersPro each report a subset of
    /// these flags.
    /// </summary>
    public struct Filters
    {
        public bool background;
        public bool light;
        public bool color;
        public bool DOF;
        public bool vignette;
        public bool bloom;
        public bool aberration;
        public bool grain;

        /// <summary>
        /// True when at least one of the eight effect flags is set.
        /// </summary>
        public bool any => background || light || color || DOF || vignette || bloom || aberration || grain;

    }

    /// <summary>
    /// Reports only the background and light flags.
    /// </summary>
    public static void  FiltersFree(Filters filters)
    {
        var eventName = "Filters_Free";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Background", filters.background);
        data.Add("Light",filters.light);
        AnalyticsEvent.Custom(eventName, data);
    }
    
    /// <summary>
    /// Reports the six flags that FiltersFree leaves out, so the two events together cover all
    /// eight fields of Filters.
    /// </summary>
    public static void FiltersPro(Filters filters)
    {
        var eventName = "Filters_Pro";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Color", filters.color);
        data.Add("DOF", filters.DOF);
        data.Add("Vignette", filters.vignette);
        data.Add("Bloom", filters.bloom);
        data.Add("Aberration", filters.aberration);
        data.Add("Grain", filters.grain);
        AnalyticsEvent.Custom(eventName, data);
    }

    public enum SubscriptionSelect
    {
        Weekly,
        Monthly,
        Year,
        Closed
    }

    /// <summary>
    /// The selected value, including Closed, is sent under the key "Chose".
    /// </summary>
    public static void VipScreenIsUsed(SubscriptionSelect select)
    {
        var eventName = "Vip_Screen_is_Used";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Session Number", Instance.SessionNumber);
        data.Add("Chose", select);
        AnalyticsEvent.Custom(eventName, data);
    }

    public enum SubscriberType
    {
        PR,
        Standart
    }

    public static void PurchaseHasCome(SubscriberType subscriberType)
    {
        var eventName = "Purchase_has_come";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Session Number", Instance.SessionNumber);
        data.Add("Vip Memvership", subscriberType);
        AnalyticsEvent.Custom(eventName, data);
    }

    public enum RewardedVideoStuff
    {
        Image,
        Booster,
        Time,
        GetDaily
    }

    /// <summary>
    /// The category goes under "Name" and the caller's specific item name under "Element Name".
    /// </summary>
    public static void AdsIsWatch(RewardedVideoStuff stuff, string stuffName)
    {
        var eventName = "Ads_is_watch";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Name", stuff);
        data.Add("Element Name", stuffName);
        AnalyticsEvent.Custom(eventName, data);
    }

    /// <summary>
    /// True is reported as "Accept" and false as "Skip".
    /// </summary>
    public static void Tutorial(bool value)
    {
        var eventName = "Tutorial";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Choose", (value)?"Accept":"Skip");
        AnalyticsEvent.Custom(eventName, data);
    }

    public enum BoosterType
    {
        MagicWand,
        Bomb,
    }

    /// <summary>
    /// The booster kind is sent under "Weapon Name" and the picture under "Artwork Name".
    /// </summary>
    public static void BoosterIsUsed(BoosterType type,string pictureName)
    {
        var eventName = "Booster_is_Used";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Weapon Name", type);
        data.Add("Artwork Name", pictureName);
        AnalyticsEvent.Custom(eventName, data);
    }
    

    public enum SharingDestination {
        Instagram,
        Native
    }
}
