/*
 * Adds team queries to the generic manager; the list, count and ID queries keep only teams with
 * Status 1 and a SportId no greater than AppInfo.Current.MaxSportId.
 */
using System.Linq.Expressions;
using LANBELIO.MAUI.Platform.Core.Database;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Interfaces;
using AppInfo = LANBELIO.MAUI.Platform.Core.Shared.AppInfo;

namespace LANBELIO.MAUI.Platform.Core.Managers;
public class TeamManager : BaseManager<Team>
{
    public TeamManager(ICoreDatabaseService database) : base(database)
    {
    }
    public async Task<List<Team>> GetTeamsFilterAsync(bool favouritesonly)
    {
        // Loads every team and filters in memory, unlike the count and ID queries, which filter in
        // SQL; e.g. with MaxSportId 3, a team with SportId 4 is dropped.
        var teams = await GetItemsAsync();
        IEnumerable<Team> filteredTeams;
        if (favouritesonly)
            filteredTeams = teams.Where(t => t.Favourite == true && t.Status == 1 && t.SportId <= AppInfo.Current.MaxSportId);
        else
            filteredTeams = teams.Where(t =>  t.Status == 1 && t.SportId <= AppInfo.Current.MaxSportId) ;

        return filteredTeams.OrderBy(t => t.Name).ToList();
    }
    public async Task<bool> IsTeamAFavourite(int TeamId)
    {
        // ID 0 returns false without a query, and an ID with no stored team also yields false.
        if (TeamId == 0)
            return false;
        var oTeam = await Get(TeamId);
        return oTeam != null && oTeam.Favourite;
    }

    public Task<int> GetTeamsFavouriteCount()
    {
        return CountAsync(t => t.Favourite == true && t.SportId <= AppInfo.Current.MaxSportId && t.Status == 1);
    }

    public async Task<List<int>> GetTeamsFavouriteIDs()
    {
        var teams = await GetItemsAsync(t => t.Favourite == true && t.SportId <= AppInfo.Current.MaxSportId && t.Status == 1);
        return teams.Select(c => c.ID).ToList();
    }
}
