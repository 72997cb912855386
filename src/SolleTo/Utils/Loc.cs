/*
 * Groups UI text keys as compile-time constants under Loc.Key, so a misspelt key name is a compile
 * error rather than a wrong string.
 */
namespace SolleTo.Utils
{
    public static class Loc
    {
        /// <summary>
        /// Text keys, each the key itself.
        /// </summary>
        public static class Key
        {
            public const string UI_Open = "UI_Open";
            public const string UI_Ads_Video_Available_In = "UI_Ads_Video_Available_In";
            public const string UI_Ads_Video_Not_Available = "UI_Ads_Video_Not_Available";
            public const string UI_AssassinsChest_Description = "UI_AssassinsChest_Description";
            public const string UI_AssassinsChest_Kills = "UI_AssassinsChest_Kills";
            public const string UI_DailyChest_NotAvailable = "UI_DailyChest_NotAvailable";
        }
    }
}
