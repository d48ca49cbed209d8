using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Managers;
using Newtonsoft.Json;

namespace LANBELIO.MAUI.Platform.Core.Shared;

public static class DateTimeExtensions
{
    /// <summary>
    /// A UTC game time shifted to the user's time zone setting (GetBaseOffset hours at that instant).
    /// </summary>
    public static DateTime WithSettingOffset(this DateTime utcDateTime, Setting setting)
    {
        return utcDateTime.AddHours(setting.GetBaseOffset(utcDateTime));
    }

    /// <summary>
    /// The day header of a list section, e.g. "Sunday 13 December".
    /// </summary>
    public static string GameDateSectionFormat(this DateTime dateTime)
    {
        return dateTime.ToString("dddd dd MMMM");
    }
}

public static class ObjectExtensions
{
    public static void PrintObjectAsJson(this object value)
    {
        DD.T(JsonConvert.SerializeObject(value, Formatting.Indented));
    }
}
