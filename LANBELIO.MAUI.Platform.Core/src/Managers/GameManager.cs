/*
 * Reads stored games from the local database, narrows them with a GameFilter, and deletes games
 * more than a week old. GetGamesByFilter loads every stored game, while GetGamesByFilterNew first
 * pushes the sport, date range, MaxSportId and today-onward conditions into the database query.
 * Both finish in FilterGameList, which applies the full rule set in memory and sorts by game time.
 * GetGamesByFilter always writes AppInfo.Current.MaxSportId, GetGamesByFilterNew writes it only
 * when ads are on, and FilterGameList reads that shared value to drop higher sport ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LANBELIO.MAUI.Platform.Core.Database;
using LANBELIO.MAUI.Platform.Core.Interfaces;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Shared;
using AppInfo = LANBELIO.MAUI.Platform.Core.Shared.AppInfo;
using DatabaseEntity = LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

namespace LANBELIO.MAUI.Platform.Core.Managers
{
    /// <summary>
    /// Criteria for FilterGameList; a null list leaves that criterion unapplied.
    /// </summary>
    public class GameFilter
    {
        /// <summary>
        /// A game matches when either its home or its away team id is in this list.
        /// </summary>
        public List<int> Teamidlist { get; set; }
        public List<int> Competitionidlist { get; set; }
        /// <summary>
        /// A game matches when at least one of its channels is listed.
        /// </summary>
        public List<int> Channelidlist { get; set; }
        public List<int> Sportidlist { get; set; }
        public int Sportid { get; set; }
        public int Countryid { get; set; }
        public DateTime? Gamestart { get; set; }
        public DateTime? Gameend { get; set; }
        public bool ShowNonLiveGames { get; set; }
        /// <summary>
        /// FilterGameList only traces this, in seconds and in whole hours by integer division, so
        /// 5400 shows as 1 hrs.
        /// </summary>
        public int GMTOffsetSeconds { get; set; }
        /// <summary>
        /// Hours back from the current UTC time; games starting before that point are dropped, and
        /// -1 or 0 turns the cutoff off.
        /// </summary>
        public int RemoveEarlier { get; set; }

        /// <summary>
        /// Defaults apply no filtering: Sportid -99 means any sport, ShowNonLiveGames true keeps
        /// channel-140 games, and RemoveEarlier -1 disables the hours cutoff.
        /// </summary>
        public GameFilter()
        {
            Teamidlist = null;
            Competitionidlist = null;
            Channelidlist = null;
            Sportidlist = null;
            Gamestart = null;
            Gameend = null;
            Sportid = -99;
            Countryid = 0;
            GMTOffsetSeconds = 0;
            ShowNonLiveGames = true;
            RemoveEarlier = -1;
        }
    }

    public class GameManager: BaseManager<DatabaseEntity.Game>
    {
        private AdsService _adsService; 

        public GameManager(ICoreDatabaseService database, AdsService adsService) : base(database)
        {
            _adsService = adsService;
        }

        public async Task<List<DatabaseEntity.Game>> GetGamesByFilter(GameFilter gameFilter)
        {
            // Both branches set MaxSportId to 40, so the ads setting only decides whether the
            // trace line is written.
            if (_adsService.AdsSystemOn)
            {
                DD.DL("Sports Opened Up");
                AppInfo.Current.MaxSportId = 40;
            }
            else
            {
                AppInfo.Current.MaxSportId = 40;
            }

            // Loads the whole table, so every game is filtered in memory.
            List<Database.DatabaseEntity.Game> games = await GetItemsAsync();
            return FilterGameList(games, gameFilter);
        }

        public async Task<List<DatabaseEntity.Game>> GetGamesByFilterNew(GameFilter gameFilter)
        {
            if (_adsService.AdsSystemOn)
            {
                DD.DL("Sports Opened Up");
                AppInfo.Current.MaxSportId = 40;
            }

            // Conditions are added to the database query so fewer rows are loaded; FilterGameList
            // still runs over the result afterwards.
            var query = db.AsyncTableQuery<DatabaseEntity.Game>();
            // Sportid 0 and -99 both mean any sport, which matches FilterGameList turning 0 into
            // -99.
            if (gameFilter.Sportid != 0 && gameFilter.Sportid != -99)
            {
                query = query.Where(g => g.SportId == gameFilter.Sportid);
            }

            if (gameFilter.Gamestart.HasValue)
            {
                query = query.Where(g => g.GameDateTime >= gameFilter.Gamestart.Value);
            }

            if (gameFilter.Gameend.HasValue)
            {
                query = query.Where(g => g.GameDateTime <= gameFilter.Gameend.Value);
            }

            // The expression captures this local value, so the query uses MaxSportId as it stands
            // at this moment.
            int max = AppInfo.Current.MaxSportId;
            query = query.Where(g => g.SportId <= max);
            DateTime today = DateTime.UtcNow.Date;
            // Drops games dated before the start of the current UTC day, the same rule
            // FilterGameList applies.
            query = query.Where(g => g.GameDateTime >= today);
            
            var games = await query.ToListAsync();
            
            return FilterGameList(games, gameFilter);
        }

        /// <summary>
        /// // Games older than 7 days
        /// </summary>
        /// <returns></returns>
        public async Task<int> GarbageCollectGames()
        {
            // Uses local time, so the cutoff is seven days before the device's current local time.
            DateTime deleteDate = DateTime.Now.AddDays(-7);
            var oldGames = await GetItemsAsync(x => x.GameDateTime < deleteDate);
            DD.DL("Delete Started");
            foreach (var game in oldGames)
            {
                DD.DL($"Deleting: {game.HomeTeamName} vs {game.AwayTeamName} on {game.GameDateTime}");
                await DeleteItemAsync(game);
            }

            DD.DL("Delete Ended");
            // Games are deleted one by one in the loop above, so the count equals the number of
            // deletions.
            return oldGames.Count();
        }

        /// <summary>
        /// Keeps a game only when every set criterion passes and its Status is 1, then returns the
        /// kept games ordered by GameDateTime.
        /// </summary>
        public List<DatabaseEntity.Game> FilterGameList(List<DatabaseEntity.Game> games, GameFilter gameFilter)
        {
            List<DatabaseEntity.Game> filteredGames = new List<Database.DatabaseEntity.Game>();
            DateTime? gamestart = null;
            DateTime? gameEnd = null;

            // This writes back to the caller's filter, so a Sportid of 0 reads as -99 after the
            // call.
            if (gameFilter.Sportid == 0) gameFilter.Sportid = -99;
            if (gameFilter.Sportid != -99)
            {
                DD.DL($"[FilterGameList: SportId]: {gameFilter.Sportid}");
            }

            if (gameFilter.Gamestart != null)
            {
                gamestart = gameFilter.Gamestart;
                DD.DL($"[FilterGameList: GameStart]: {gameFilter.Gamestart} > {gamestart} GMT");
            }

            if (gameFilter.Gameend != null)
            {
                gameEnd = gameFilter.Gameend;
                DD.DL($"[FilterGameList: GameEnd]: {gameFilter.Gameend} > {gameEnd} GMT");
            }

            if (gameFilter.Teamidlist != null)
            {
                DD.DL("[FilterGameList: Team]: " + String.Join(",", gameFilter.Teamidlist.Select(s => s.ToString())
                    .ToArray()));
            }

            if (gameFilter.Competitionidlist != null)
            {
                DD.DL("[FilterGameList: Competition]: " + String.Join(",",
                    gameFilter.Competitionidlist.Select(s => s.ToString())
                        .ToArray()));
            }

            if (gameFilter.Channelidlist != null)
            {
                DD.DL("[FilterGameList: Channel]: " + String.Join(",", gameFilter.Channelidlist.Select(s => s.ToString())
                    .ToArray()));
            }

            if (gameFilter.Sportidlist != null)
            {
                DD.DL("[FilterGameList: Sport]: " + String.Join(",", gameFilter.Sportidlist.Select(s => s.ToString())
                    .ToArray()));
            }

            if (gameFilter.GMTOffsetSeconds != 0)
            {
                DD.DL(
                    $"[FilterGameList: GMTOffset]: {gameFilter.GMTOffsetSeconds} seconds - {gameFilter.GMTOffsetSeconds / 3600} hrs");
            }

            // Each nested condition must hold; a continue skips the game as soon as one criterion
            // fails.
            foreach (var game in games)
            {
                var isSportsOpen = true;
                // Games whose sport id is above the shared MaxSportId are never returned, whatever
                // the filter says.
                if (game.SportId <= AppInfo.Current.MaxSportId)
                {
                    // Compares with midnight of the current UTC day, so a game earlier today still
                    // passes this check.
                    if (game.GameDateTime >= DateTime.UtcNow.Date)
                    {
                        if (gameFilter.Sportid == -99 || game.SportId == gameFilter.Sportid)
                        {
                            if (gameFilter.Gamestart != null)
                            {
                                if (game.GameDateTime < gamestart) continue;
                            }

                            if (gameFilter.Gameend != null)
                            {
                                if (game.GameDateTime > gameEnd) continue;
                            }

                            // An empty, non-null Teamidlist matches nothing, unlike a null list,
                            // which matches everything.
                            if (gameFilter.Teamidlist == null || gameFilter.Teamidlist.Contains(game.HomeTeamId) ||
                                gameFilter.Teamidlist.Contains(game.AwayTeamId))
                            {
                                if (gameFilter.Competitionidlist == null ||
                                    gameFilter.Competitionidlist.Contains(game.Competitionid) ||
                                    gameFilter.Competitionidlist.Contains(game.Competitionid))
                                {
                                    // The game is kept when any listed channel appears among its
                                    // channels, and dropped when none does.
                                    if (gameFilter.Channelidlist != null)
                                    {
                                        var hasListedChannel = false;
                                        foreach (int channelid in game.GetChannels())
                                        {
                                            if (gameFilter.Channelidlist.Contains(channelid))
                                            {
                                                hasListedChannel = true;
                                            }
                                        }

                                        if (!hasListedChannel) continue;
                                    }

                                    if (gameFilter.Sportidlist == null || gameFilter.Sportidlist.Contains(game.SportId) ||
                                        gameFilter.Sportidlist.Contains(game.SportId))
                                    {
                                        // Example: RemoveEarlier 3 at 15:00 UTC drops games before
                                        // 12:00 UTC, and the same-day check above has already
                                        // removed games before midnight.
                                        if (gameFilter.RemoveEarlier != -1 && gameFilter.RemoveEarlier != 0)
                                        {
                                            DateTime d = DateTime.UtcNow.AddHours(-gameFilter.RemoveEarlier);
                                            if (game.GameDateTime < d)
                                            {
                                                DD.DL($"Removing {game.HomeTeamName} vs {game.AwayTeamName} at {game.GameDateTime} < {d}");
                                                continue;
                                            }
                                        }

                                        // Games with any Status other than 1 are always left out.
                                        if (game.Status == 1)
                                        {
                                            if (isSportsOpen)
                                            {
                                                if (!gameFilter.ShowNonLiveGames)
                                                {
                                                    // With ShowNonLiveGames false, any game listing
                                                    // channel 140 is dropped.
                                                    if (game.GetChannels().Contains(140)) continue;
                                                }
                                            }

                                            filteredGames.Add(game);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Sorting happens after filtering, so the result is in ascending game time whatever
            // order the input had.
            return filteredGames.OrderBy(game => game.GameDateTime).ToList();
        }
    }
}
