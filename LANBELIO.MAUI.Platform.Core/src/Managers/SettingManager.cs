/*
 * Keeps the app's settings as a single database row with ID 1 and creates it with defaults on
 * first read. Callers go through GetSetting, which also fills in missing review and subscription
 * prompt times. Each counter method loads that row, bumps one count, saves it and returns the new
 * total.
 */
using System.Threading.Tasks;
using System;
using LANBELIO.MAUI.Platform.Core.Database;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Interfaces;

namespace LANBELIO.MAUI.Platform.Core.Managers
{
    public class SettingManager : BaseManager<Setting>
    {
        public SettingManager(ICoreDatabaseService database)
            : base(database)
        {
        }


        /// <summary>
        /// Forces ID 1, so every save targets the single settings row whatever ID the caller set.
        /// </summary>
        public Task<int> Update(Setting setting)
        {
            setting.ID = 1;
            return SaveItemAsync(setting);
        }

        /// <summary>
        /// Also forces ID 1; GetSetting calls this when row 1 is absent.
        /// </summary>
        public Task<int> Insert(Setting setting)
        {
            setting.ID = 1;
            return InsertItemAsync(setting);
        }

        public async Task<Setting> GetSetting() 
        {
            // Only the row with ID 1 is read; any other row is ignored.
            var defaultsetting = await Get(1);
            if (defaultsetting == null)
            {
                defaultsetting = new Setting();
                // This and LastTipShown start 10000 days back, roughly 27 years, so they read as
                // long past.
                defaultsetting.LastSync = System.DateTime.Now.AddDays(-10000);
                defaultsetting.LastSyncServer = new DateTime(2002, 1, 1).Date;
                defaultsetting.LastTipShown = System.DateTime.Now.AddDays(-10000);
                defaultsetting.CurrentSportId = 0;
                defaultsetting.FavChannelOn = 0;
                defaultsetting.FavCompetitionOn = 0;
                defaultsetting.FavTeamOn = 0;
                // -99 makes GetBaseOffset use the device's local time zone.
                defaultsetting.Timezone = -99;
                defaultsetting.AlertTimeBefore = 1;
                defaultsetting.GameCoreDisplayType = 1;
                defaultsetting.CoreSizeMode = 1;
                defaultsetting.RemoveNonTvGames = true;
                defaultsetting.SLastCheckDate = DateTime.MinValue;
                defaultsetting.SExpiryDate = DateTime.MinValue;
                defaultsetting.SNeedsAckDate = DateTime.MinValue;
                defaultsetting.StatLastReviewAskedFor = DateTime.UtcNow;
                defaultsetting.StatLastSubsAskedFor = DateTime.UtcNow;
                await Insert(defaultsetting);
            }
            // Rows stored with MinValue prompt times get the current UTC time and are saved. Each
            // field is checked and saved on its own, so an old row can be written twice.
            if (defaultsetting.StatLastReviewAskedFor == DateTime.MinValue)
            {
                defaultsetting.StatLastReviewAskedFor = DateTime.UtcNow;
                await Update(defaultsetting);
            }
            if (defaultsetting.StatLastSubsAskedFor == DateTime.MinValue)
            {
                defaultsetting.StatLastSubsAskedFor = DateTime.UtcNow;
                await Update(defaultsetting);
            }
            return defaultsetting;
        }


        public async Task<bool> IsSbs()
        {
            // Goes through GetSetting, so this call can create the settings row if it is missing.
            var setting = await GetSetting();
            return setting.Sbs;

        }


        public async Task<int> AddAppRefreshed()
        {
            var setting = await GetSetting();
            // The count is read, incremented and saved on the loaded row, and the value just
            // stored is returned: 4 becomes 5 and 5 is returned.
            setting.StatAppRefreshed += 1;
            await Update(setting);
            return setting.StatAppRefreshed;
        }

        public async Task<int> AddGamesViewed()
        {
            var setting = await GetSetting();
            setting.StatGamesViewed += 1;
            await Update(setting);
            return setting.StatGamesViewed;
        }

        public async Task<int> AddCalendarAdded()
        {
            var setting = await GetSetting();
            setting.StatCalendarAdded += 1;
            await Update(setting);
            return setting.StatCalendarAdded;
        }

        public async Task<int> YourWatchingAdded()
        {
            var setting = await GetSetting();
            setting.YourWatchingAdded += 1;
            await Update(setting);
            return setting.YourWatchingAdded;
        }

    }


}
