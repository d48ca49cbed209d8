/*
 * Reads the stored GameWatch rows through the base manager and narrows them for display. The
 * filter keeps only watched rows, with an optional sport and time window, sorted by kickoff. Two
 * lookups fetch the IDs of watched rows and the row for one game.
 */
using LANBELIO.MAUI.Platform.Core.Database;
using LANBELIO.MAUI.Platform.Core.Shared;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using System.Linq;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Interfaces;

namespace LANBELIO.MAUI.Platform.Core.Managers
{

    public class GameWatchManager : BaseManager<GameWatch>
    {
        public GameWatchManager(ICoreDatabaseService database)
            : base(database)
        {
        }

        /// <summary>
        /// Loads every stored row, then filters in memory with FilterGameList, so the rules below
        /// apply here too.
        /// </summary>
        public async Task<List<GameWatch>> GetGameWatchesByFilter(GameFilter gameFilter) 
        {
            var games = await GetItemsAsync();
            return FilterGameList(games, gameFilter);
        }

        public List<GameWatch> FilterGameList(List<GameWatch> games, GameFilter gameFilter)
        {
            var _filteredGames = new List<GameWatch>();

            if (gameFilter.Sportid != -99)
            {
                DD.T($"[FilterGameList: SportId]: {gameFilter.Sportid}");
            }
            if (gameFilter.Gamestart != null)
            {
                DD.T($"[FilterGameList: GameStart]: {gameFilter.Gamestart}");
            }
            if (gameFilter.Gameend != null)
            {
                DD.T($"[FilterGameList: GameEnd]: {gameFilter.Gameend}");
            }
            
            foreach (var game in games)
            {
                // Watching is the starting verdict, so an unwatched game is dropped whatever the
                // other criteria; each check below can only switch it off.
                var addGame = game.Watching;

                //Sport
                if (gameFilter.Sportid != -99)
                {
                    // This is reached only when Sportid isn't -99; a game of any other sport is
                    // dropped.
                    if (game.SportId != gameFilter.Sportid)
                        addGame = false;
                }

                //Timeframe
                if (gameFilter.Gamestart != null)
                {
                    // Both bounds are inclusive: a game exactly at Gamestart or Gameend is kept,
                    // because only strictly earlier or later times are excluded.
                    if (game.GameDateTime < gameFilter.Gamestart)
                        addGame = false;
                }

                if (gameFilter.Gameend != null)
                {
                    if (game.GameDateTime > gameFilter.Gameend)
                        addGame = false;
                }

                if (addGame)
                    _filteredGames.Add(game);
            }


            // The result is sorted ascending by GameDateTime, and is an empty list when nothing
            // passes.
            return _filteredGames.OrderBy(game => game.GameDateTime).ToList();
        }


        public async Task<List<int>> GetGameWatchsWatchingIds()
        {
            
            // Returns the GameWatch rows' own ID values, not their GameId.
            return (await GetItemsAsync(x => x.Watching)).Select(x => x.ID).ToList();

         
        }

      


        public async Task<GameWatch> GetGameWatchByGameId(int gameid)
        {
            // If several rows share the GameId, only the first returned is used; with none, the
            // result is the type's default.
            return (await GetItemsAsync(x => x.GameId == gameid)).FirstOrDefault();
         
        }
    }
}
