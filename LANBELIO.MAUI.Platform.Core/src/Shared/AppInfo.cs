/*
 * Holds app-wide settings in one shared instance and uses them to decide whether a game is locked
 * and which sizes game rows get. The constructor sets each lockdown period to one day. IsLocked
 * and GetCoreSizeDetails read LockdownSports and CoreSizeMode as they stand when called, so
 * changes by callers take effect at once.
 */
using System;
using LANBELIO.MAUI.Shared.Models;

namespace LANBELIO.MAUI.Platform.Core.Shared
{
    public class AppInfo
    {
        /// <summary>
        /// Created once when the type is initialized; with the private constructor this is the only
        /// instance.
        /// </summary>
        private static readonly AppInfo current = new AppInfo();

        public static AppInfo Current => current;

        public int MaxSportId { get; set; } = 40;

        public int CoreSizeMode { get; set; }

        public AdSettingsDto AdSettings { get; set; } = new AdSettingsDto();

        public LockdownInfoDto LockdownSports { get; set; }

        public string PK { get; set; }

        public int CurrentGameCoreRowStyle;

        private AppInfo()
        {
            PK = "YOUR_PK";

            LockdownSports = new LockdownInfoDto
            {
                CricketDays = 1,
                FootballDays = 1,
                RugbyLeagueDays = 1,
                RugbyUnionDays = 1,
                ExtraDays = 1
            };
        }


        /// <summary>
        /// Maps sport ids 1 to 4 to football, rugby league, rugby union and cricket days; any other
        /// id, including 0 or negatives, falls to ExtraDays. It reads Current, which is this same
        /// instance.
        /// </summary>
        private int GetLockdownDaysForSport(int sportId)
        {
            if (sportId == 1)
                return Current.LockdownSports.FootballDays;

            if (sportId == 2)
                return Current.LockdownSports.RugbyLeagueDays;

            if (sportId == 3)
                return Current.LockdownSports.RugbyUnionDays;

            if (sportId == 4)
                return Current.LockdownSports.CricketDays;

            return Current.LockdownSports.ExtraDays;
        }

        public bool IsLocked(Database.DatabaseEntity.Game game)
        {
            var lockdownDays = GetLockdownDaysForSport(game.SportId);

            var gameTime = game.GameDateTime;
            var lockdownDateTime = DateTime.Now;
            lockdownDateTime = lockdownDateTime.AddDays(lockdownDays);
            // Compares against midnight at the start of the day lockdownDays ahead: with 1 day and
            // now any time on the 10th, a game after 00:00 on the 11th is locked.
            if (gameTime > lockdownDateTime.Date) return true;

            return false;
        }

        public CoreSizeDetails GetCoreSizeDetails()
        {
            if (CoreSizeMode == 1)
            {
                return new CoreSizeDetails
                {
                    PortraitCellSize = 62,
                    CompNameSize = 12,
                    TeamNameSize = 14,
                    GameTimeSize = 20
                };
            }

            if (CoreSizeMode == 2)
            {
                return new CoreSizeDetails
                {
                    PortraitCellSize = 70,
                    CompNameSize = 14,
                    TeamNameSize = 16,
                    GameTimeSize = 22
                };
            }


            // Any other mode, including the default 0, gets CoreSizeDetails' own defaults.
            return new CoreSizeDetails();
        }
    }
}
