/*
 * Loads stored channels through the base manager and keeps only those whose Status is 1,
 * optionally narrowed to favourites. It returns them sorted by name, counted, or reduced to their
 * IDs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LANBELIO.MAUI.Platform.Core.Database;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Interfaces;

namespace LANBELIO.MAUI.Platform.Core.Managers
{
    public class ChannelManager : BaseManager<Channel>
    {
        public ChannelManager(ICoreDatabaseService database)
            : base(database)
        {

        }

        public async Task<List<Channel>> GetChannelsFilter(bool favouritesonly)
        {
            var items = await GetItemsAsync();

            // Every item is loaded first and filtered in memory. With favouritesonly false,
            // non-favourite channels with Status 1 are returned as well.
            if (favouritesonly)
                return items.Where(t => (t.Favourite && t.Status == 1)).OrderBy(t => t.Name).ToList();
            else
                return items.Where(t => t.Status == 1).OrderBy(t => t.Name).ToList();
        }

        public async Task<int> GetChannelsFavouriteCount()
        {
            return await CountAsync(t => t.Favourite && t.Status == 1);
        }

        public async Task<List<int>> GetChannelsFavouriteID()
        {
            // The predicate is passed to GetItemsAsync rather than applied afterwards, and no
            // OrderBy follows, so the IDs come back in whatever order GetItemsAsync returns.
            return (await GetItemsAsync(t => (t.Favourite && t.Status == 1))).Select(x => x.ID).ToList();
        }
    }
}
