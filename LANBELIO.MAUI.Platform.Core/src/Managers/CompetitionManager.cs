/*
 * Queries stored competitions the same way channels are queried. Items are kept only if their
 * Status is 1 and their SportId is no greater than AppInfo.Current.MaxSportId, optionally narrowed
 * to favourites. Results are returned sorted by name, counted, or reduced to IDs, and the sport
 * limit is read again on every call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LANBELIO.MAUI.Platform.Core.Database;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Interfaces;
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.Managers
{
    public class CompetitionManager : BaseManager<Competition>
    {


        public CompetitionManager(ICoreDatabaseService database)
            : base(database)
        {

        }

        public async Task<List<Competition>> GetCompetitionsFilter(bool favouritesonly)
        {
            var items = await GetItemsAsync();

            //at times our results are showing other sports than needed, so these
            //filters keep only sports up to the app's max sport id
            if (favouritesonly)
                return items.Where(t => (t.Favourite && 
                t.SportId <= LANBELIO.MAUI.Platform.Core.Shared.AppInfo.Current.MaxSportId && t.Status == 1))
                    .OrderBy(t => t.Name).ToList();
            else
                return items.Where(t => (t.SportId <= LANBELIO.MAUI.Platform.Core.Shared.AppInfo.Current.MaxSportId 
                && t.Status == 1)).OrderBy(t => t.Name).ToList();
        }

        public async Task<int> GetCompetitionsFavouriteCount()
        {
            // The count uses the same three conditions as the favourites branch of
            // GetCompetitionsFilter. For example, with MaxSportId 5, a favourite with SportId 6 is
            // not counted.
            return await CountAsync(t => t.Favourite && t.SportId <= LANBELIO.MAUI.Platform.Core.Shared.AppInfo.Current.MaxSportId && t.Status == 1);
        }
        public async Task<List<int>> GetCompetitionsFavouriteId()
        {
            // The bound is inclusive, so a favourite with Status 1 and SportId 3 is kept when
            // MaxSportId is 3. Unlike the filter method, the IDs are not sorted by name.
            return (await GetItemsAsync(t => (t.Favourite && t.SportId <= LANBELIO.MAUI.Platform.Core.Shared.AppInfo.Current.MaxSportId
                && t.Status == 1))).Select(x => x.ID).ToList();
        }
    }

}
