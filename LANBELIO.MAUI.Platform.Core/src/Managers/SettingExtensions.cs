/*
 * Works out a Setting's offset from UTC in hours: a stored Timezone value is used as is, while -99
 * falls back to the device's local zone.
 */
using System;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

namespace LANBELIO.MAUI.Platform.Core.Managers
{
    public static class SettingExtensions
    {

        public static double GetBaseOffset(this Setting setting, DateTime? utcDateTime = null)
        {
            if (setting.Timezone == -99)
            {
                // The offset is taken at the given UTC instant, or at now, so any daylight saving
                // in effect then is included.
                var utcTime = utcDateTime.HasValue? utcDateTime.Value: DateTime.UtcNow;
                var timeZone = TimeZoneInfo.Local;
                // Fractional zones keep their half hours, so +5:30 gives 5.5 and -3:30 gives -3.5.
                return timeZone.GetUtcOffset(utcTime).TotalHours;
                
            }
            return setting.Timezone;
        }
    }
}
