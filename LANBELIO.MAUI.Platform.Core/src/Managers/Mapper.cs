/*
 * Converts DTOs from the API client into the local database entity types, with one method per
 * entity. SyncDataDtoToSyncData is the entry point: it walks each collection in the payload and
 * calls the matching single-entity mapper. Every offset timestamp read here goes through
 * UtcDateTime, so 14:00 at +02:00 is stored as 12:00.
 */
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.CoreApiClient;
using System.Linq;
using System.Collections.Generic;
using LANBELIO.MAUI.Platform.Core.Interfaces;
using System.Text.Json;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Database;
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.Managers
{
    public class Mapper
    {


        /// <summary>
        /// Field names differ between the two sides: SportType feeds Name and Icon feeds Logo,
        /// while the rest copy across under the same name.
        /// </summary>
        public Sport SportDtotoSport(SportDto e)
        {
            return new Sport()
            {
                ID = e.Id,
                Name = e.SportType,
                Logo = e.Icon,
                MenuIcon = e.MenuIcon,
                BrowseTeams = e.BrowseTeams,
                DefaultCompetitionId = e.DefaultCompetitionId,
                Status = e.Status,

            };
        }


        /// <summary>
        /// Copies the DTO fields one to one, with DateUpdated converted to UTC.
        /// </summary>
        public Team TeamDtotoTeam(TeamDto e)
            {
            return new Team()
            {
                ID = e.Id,
                DateUpdated = e.DateUpdated.UtcDateTime,
                Logo = e.Logo,
                
                Name = e.Name,
                SportId = e.SportId,
                Status = e.Status,
                CountryId = e.CountryId,
                CountryName = e.CountryName,
                BaseCompetitionName = e.BaseCompetitionName,
            };
        }



        /// <summary>
        /// Besides the scalar copy, the game's channel objects are flattened to plain IDs for
        /// SetChannels.
        /// </summary>
        public Game GameDtotoGame(GameDto e)
        {
            var game = new Game()
            {
                HomeTeamName = e.HomeTeamName,
                AwayTeamName = e.AwayTeamName,
                AwayTeamId = e.AwayTeamId,
                HomeTeamId = e.HomeTeamId,
                DateUpdated = e.DateUpdated.UtcDateTime,
                GameDateTime = e.GameDateTime.UtcDateTime,
                GameDateTimeTBC = e.GameDateTimeTBC,
                SportId = e.SportId,
                ID = e.Id,
                StageName = e.StageName,
                Status = e.Status,
                Competitionid = e.Competitionid,
                CompetitionName = e.CompetitionName,
                GameTypeId = e.GameTypeId,
                FixtureText = e.FixtureText,


            };

            // The array keeps the DTO's channel order, so channels with IDs 4 and 9 give [4, 9]. A
            // game with no channels yields an empty array, which is still passed to SetChannels.
            int[] outputArray = new int[e.Channels.Count];

            // Loop through the input array
            for (int i = 0; i < e.Channels.Count; i++)
            {
                // Assign the value at the current index to the output array
                outputArray[i] = e.Channels.ToList()[i].ChannelId;
            }
            game.SetChannels(outputArray);
            return game;
        }


        /// <summary>
        /// Copies the fields directly, including the country ID and name, with DateUpdated
        /// converted to UTC.
        /// </summary>
        public Competition CompetitionDtotoCompetition(CompetitionDto e)
        {
            return new Competition()
            {
                ID = e.Id,
                Status = e.Status,
                DateUpdated = e.DateUpdated.UtcDateTime,
                Name = e.Name,
                Logo = e.Logo,
                SportId = e.SportId,
                TypeId = e.TypeId,
                CountryId = e.CountryId,
                CountryName = e.CountryName
                
            };
        }


        /// <summary>
        /// Copies the fields directly, with DateUpdated converted to UTC.
        /// </summary>
        public Channel ChannelDtotoChannel(ChannelDto e)
        {
            return new Channel()
            {
                ID = e.Id,
                Status = e.Status,
                DateUpdated = e.DateUpdated.UtcDateTime,
                Name = e.Name,
                Logo = e.Logo,
                TypeId = e.TypeId,
                ChannelTerrestrial = e.ChannelTerrestrial,
                Priority = e.Priority,
            };
        }


        /// <summary>
        /// Each list is created before its check, so a SyncData collection is empty, not null, when
        /// the matching DTO collection has no items. The Any() checks only guard the logging and
        /// the loop.
        /// </summary>
        public SyncData SyncDataDtoToSyncData(SyncDataDto syncDataDto)
        {
            var syncData = new SyncData();

            var sports = new List<Sport>();
            if (syncDataDto.Sports.Any())
            {
                
                DD.T(this, $"Sports: {syncDataDto.Sports.Count}");
                foreach (var item in syncDataDto.Sports)
                {
                    sports.Add(SportDtotoSport(item));
                }

            }
            
            var teams = new List<Team>();
            if (syncDataDto.Teams.Any())
            {
                DD.T($"[SyncDataDtotoSyncData] Teams: {syncDataDto.Teams.Count}");
                foreach (var item in syncDataDto.Teams)
                {
                    teams.Add(TeamDtotoTeam(item));
                }
            }

            var games = new List<Game>();
            if (syncDataDto.Games.Any())
            {
                DD.T($"[SyncDataDtotoSyncData] Games: {syncDataDto.Games.Count}");
                foreach (var item in syncDataDto.Games)
                {
                    // Each game goes through GameDtotoGame, so its channel IDs are attached here
                    // as well.
                    games.Add(GameDtotoGame(item));
                }
            }


            var competitions = new List<Competition>();
            if (syncDataDto.Competitions.Any())
            {
                DD.T($"[SyncDataDtotoSyncData] Competitions: {syncDataDto.Competitions.Count}");
                foreach (var item in syncDataDto.Competitions)
                {
                    competitions.Add(CompetitionDtotoCompetition(item));
                }

            }

            var channels = new List<Channel>();
            if (syncDataDto.Channels.Any())
            {
                DD.T($"[SyncDataDtotoSyncData] Channels: {syncDataDto.Channels.Count}");
                foreach (var item in syncDataDto.Channels)
                {
                    channels.Add(ChannelDtotoChannel(item));
                }
            }
        

            // All lists are complete before any is attached, so the order of these assignments has
            // no effect.
            syncData.Teams = teams;
            syncData.Games = games;
            syncData.Competitions = competitions;
            syncData.Channels = channels;
            syncData.Sports = sports;
            // The server's sync time is stored in UTC, like the entity timestamps.
            syncData.ServerTimeSync = syncDataDto.ServerTimeSync.UtcDateTime;
            return syncData;
        }






    }
}
