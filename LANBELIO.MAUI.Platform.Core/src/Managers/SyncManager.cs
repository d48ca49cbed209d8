/*
 * Brings the local database up to date with the server. SyncData first decides whether a sync is
 * due: either it is forced, or the last sync is over two hours old. It then asks DataManager for
 * changes since the stored server timestamp and passes them to SyncProcess, which upserts sports,
 * teams, games, channels and competitions while keeping local Favourite flags, then refreshes and
 * prunes game watches and old games. _lastSync caches LastSync for the synchronous checks, which
 * see the default DateTime until SyncData has run.
 */
using System.Diagnostics;
using System.Formats.Tar;
using System.IO.Compression;
using System.Net.Http.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using LANBELIO.MAUI.Platform.Core.Database;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Interfaces;
using LANBELIO.MAUI.Platform.Core.Shared;
using LANBELIO.MAUI.Shared.Models;
using ICoreDatabaseService = LANBELIO.MAUI.Platform.Core.Interfaces.ICoreDatabaseService;

namespace LANBELIO.MAUI.Platform.Core.Managers;

public class SyncManager
{
	private readonly SettingManager _settingManager;
	private readonly SportManager _sportManager;
	private readonly DataManager _dataManager;
	private readonly TeamManager _teamManager;
	private readonly GameManager _gameManager;
	private readonly CompetitionManager _competitionManager;
	private readonly GameWatchManager _gameWatchManager;
	private readonly ChannelManager _channelManager;

	private const int syncGapHours = 2;
	private const int syncRetryGapMins = 2;

	/// <summary>
	/// The setting's LastSync as this manager last read or wrote it.
	/// </summary>
	private DateTime _lastSync;


	public SyncManager(SettingManager settingManager,
		DataManager dataManager,
		TeamManager teamManager,
		SportManager sportManager,
		GameManager gameManager,
		CompetitionManager competitionManager,
		ChannelManager channelManager,
		GameWatchManager gameWatchManager)
	{
		_settingManager = settingManager;
		_dataManager = dataManager;
		_teamManager = teamManager;
		_sportManager = sportManager;
		_gameManager = gameManager;
		_competitionManager = competitionManager;
		_channelManager = channelManager;
		_gameWatchManager = gameWatchManager;
	}

    /// <summary>
    /// Returns true only when a sync ran and SyncProcess succeeded, so a skipped sync returns false
    /// just like a failed one. Cancellation is checked before and after the server call and is
    /// raised as OperationCanceledException.
    /// </summary>
    public async Task<bool> SyncData(bool forceSync, CancellationToken cts)
	{
		var stopwatch = new Stopwatch();
		stopwatch.Start();

		var setting = await _settingManager.GetSetting();
		DD.DL(
			$"[SyncData] GetSetting completed in {stopwatch.ElapsedMilliseconds} ms");
		// Sets the in-memory copy even when the sync is skipped later, so the synchronous checks
		// work after any call.
		_lastSync = setting.LastSync;

		bool syncReady = await IsSyncReadyAsync();
		DD.DL(
			$"[SyncData] IsSyncReadyAsync completed in {stopwatch.ElapsedMilliseconds} ms");

		// forceSync bypasses the two-hour gap, but the readiness check above still runs first for
		// its logging.
		if (forceSync)
		{
			Console.WriteLine("[SyncData] Force");
			syncReady = true;
		}

		if (syncReady)
		{
			bool syncOutcome = false;

			DD.DL("[SyncData] Syncing with Server: {0}",
				setting.LastSyncServer.ToString(System.Globalization.CultureInfo.InvariantCulture));

			cts.ThrowIfCancellationRequested();

			DD.DL(
				$"[SyncData] Before SyncData call at {stopwatch.ElapsedMilliseconds} ms");
			// The server timestamp saved by the last successful sync, not the device clock,
			// decides which changes are requested.
			var syncData = await _dataManager.SyncData(setting.LastSyncServer, cts);
			DD.DL(
				$"[SyncData] SyncData from server completed in {stopwatch.ElapsedMilliseconds} ms");

			cts.ThrowIfCancellationRequested();

			syncOutcome = await SyncProcess(syncData);
			DD.DL(
				$"[SyncData] SyncProcess completed in {stopwatch.ElapsedMilliseconds} ms");

			// Runs whatever the sync outcome was.
			var deletedGames = await _gameManager.GarbageCollectGames();

			DD.DL($"Games Garbage Collected: {deletedGames} in {stopwatch.ElapsedMilliseconds} ms");

			// The timestamps advance only here. After a failed pass, the next call asks for
			// changes since the same server time and the two-hour gap does not restart.
			if (syncOutcome && syncData != null)
			{
				// LastSync uses the device's UTC clock and drives the two-hour gap. LastSyncServer
				// stores the server's time for the next request.
				setting.LastSync = DateTime.UtcNow;
				_lastSync = setting.LastSync;
				setting.LastSyncServer = syncData.ServerTimeSync;
				await _settingManager.Update(setting);

				DD.DL($"[SyncData] Success in {stopwatch.ElapsedMilliseconds} ms");
			}
			else
			{
				DD.DL($"[SyncData] Failed after {stopwatch.ElapsedMilliseconds} ms");
			}

			stopwatch.Stop();
			return syncOutcome;
		}
		else
		{
			DD.DL($"[SyncData] Skipped after {stopwatch.ElapsedMilliseconds} ms");
			stopwatch.Stop();
			return false;
		}
	}

	/// <summary>
	/// Reads the setting again rather than using the caller's copy. Example: with LastSync at 09:00
	/// UTC and the time now 10:30, the cutoff is 08:30, so no sync is due. At 11:30 the cutoff is
	/// 09:30, and a sync is due.
	/// </summary>
	private async Task<bool> IsSyncReadyAsync()
	{
		var setting = await _settingManager.GetSetting();
		DD.DL($"[SyncData] Last Sync: {setting.LastSync}");
		DD.DL($"[SyncData] Last Sync (Server): {setting.LastSyncServer}");

		var syncCutoff = DateTime.UtcNow.AddHours(-syncGapHours);
		if (setting.LastSync < syncCutoff)
		{
			Console.WriteLine($"[SyncData] Ready");
			return true;
		}

		DD.DL($"[SyncData] Not required");
		return false;
	}

	public async Task<bool> IsFirstEverSyncAsync()
	{
		var setting = await _settingManager.GetSetting();


		// Any LastSync before this fixed cutoff counts as never synced, and that includes a
		// default DateTime value.
		if (setting.LastSync < new DateTime(2000,1,1).Date.AddDays(7))
		{
			Console.WriteLine($"[SyncData] First Ever Sync");
			return true;
		}

		return false;
	}

	/// <summary>
	/// True once a sync has completed, in this run or an earlier one (same rule as
	/// IsFirstEverSyncAsync).
	/// </summary>
	public bool IsInitialDataSynced()
	{
		return _lastSync >= new DateTime(2000, 1, 1).Date.AddDays(7);
	}

	/// <summary>
	/// True when the last completed sync is less than a day old, so the stored data covers today.
	/// </summary>
	public bool HasFullDayCompleted()
	{
		// Before SyncData has run, _lastSync is DateTime.MinValue, so this returns false.
		return DateTime.UtcNow - _lastSync < TimeSpan.FromDays(1);
	}

	public Task<VersionInfo> CheckVersion(float versionNo)
	{
		return _dataManager.CheckVersion(versionNo);
	}

	public Task<AdSettingsDto> RefreshAdSettings(CancellationToken cts)
	{
		return _dataManager.RefreshAdSettings(cts);
	}

	public Task<LockdownInfoDto> RefreshLockdownInfo()
	{
		return _dataManager.RefreshLockdownInfo();
	}

	/// <summary>
	/// Returns true whenever it finishes, and any failure comes out as an exception instead. Each
	/// record is looked up by ID one at a time, so the number of reads grows with the payload.
	/// </summary>
	private async Task<bool> SyncProcess(SyncData syncData)
	{
		var sportsToInsert = new List<Sport>();
		var sportsToUpdate = new List<Sport>();

		var teamsToInsert = new List<Team>();
		var teamsToUpdate = new List<Team>();

		var gamesToInsert = new List<Game>();
		var gamesToUpdate = new List<Game>();

		var channelsToInsert = new List<Channel>();
		var channelsToUpdate = new List<Channel>();

		var competitionsToInsert = new List<Competition>();
		var competitionsToUpdate = new List<Competition>();

		// Process Sports
		foreach (var sport in syncData.Sports)
		{
			// The server copy replaces an existing row, but Favourite is a local choice, so it is
			// copied from the stored row first.
			var sportToMaintain = await _sportManager.Get(sport.ID);
			if (sportToMaintain == null)
			{
				sportsToInsert.Add(sport);
			}
			else
			{
				sport.Favourite = sportToMaintain.Favourite;
				sportsToUpdate.Add(sport);
			}
		}

		// Process Teams
		foreach (var team in syncData.Teams)
		{
			var teamToMaintain = await _teamManager.Get(team.ID);
			if (teamToMaintain == null)
			{
				teamsToInsert.Add(team);
			}
			else
			{
				team.Favourite = teamToMaintain.Favourite;
				teamsToUpdate.Add(team);
			}
		}

		// Process Games
		foreach (var game in syncData.Games)
		{
			// Games carry no Favourite, so the server copy replaces the stored game unchanged.
			var gameToMaintain = await _gameManager.Get(game.ID);
			if (gameToMaintain == null)
			{
				gamesToInsert.Add(game);
			}
			else
			{
				gamesToUpdate.Add(game);
			}
		}

		// Process Channels
		foreach (var channel in syncData.Channels)
		{
			var channelToMaintain = await _channelManager.Get(channel.ID);
			if (channelToMaintain == null)
			{
				channelsToInsert.Add(channel);
			}
			else
			{
				channel.Favourite = channelToMaintain.Favourite;
				channelsToUpdate.Add(channel);
			}
		}

		// Process Competitions
		foreach (var competition in syncData.Competitions)
		{
			var competitionToMaintain = await _competitionManager.Get(competition.ID);
			if (competitionToMaintain == null)
			{
				competitionsToInsert.Add(competition);
			}
			else
			{
				competition.Favourite = competitionToMaintain.Favourite;
				competitionsToUpdate.Add(competition);
			}
		}

		// Each entity type is written in its own RunInTransactionAsync call. The true argument is
		// the sqlite-net runInTransaction flag of InsertAll and UpdateAll.
		await _sportManager.RunInTransactionAsync(conn =>
		{
			conn.InsertAll(sportsToInsert, true);
			conn.UpdateAll(sportsToUpdate, true);
		});

		await _teamManager.RunInTransactionAsync(conn =>
		{
			conn.InsertAll(teamsToInsert, true);
			conn.UpdateAll(teamsToUpdate, true);
		});

		await _gameManager.RunInTransactionAsync(conn =>
		{
			conn.InsertAll(gamesToInsert, true);
			conn.UpdateAll(gamesToUpdate, true);
		});

		await _channelManager.RunInTransactionAsync(conn =>
		{
			conn.InsertAll(channelsToInsert, true);
			conn.UpdateAll(channelsToUpdate, true);
		});

		await _competitionManager.RunInTransactionAsync(conn =>
		{
			conn.InsertAll(competitionsToInsert, true);
			conn.UpdateAll(competitionsToUpdate, true);
		});

		// Must come after the game writes so that the watches copy the newly stored game data, and
		// before the deletions.
		await UpdateGameWatches();

		await DeleteOldGameWatches();

		await DeleteOldGames();

		return true;
	}


	/// <summary>
	/// Requests watches with a filter whose Gamestart is today's local date. It then copies each
	/// game's teams, time, TBC flag and sport onto its watch, so those copied fields stay in step
	/// with the Game table.
	/// </summary>
	private async Task UpdateGameWatches()
	{
		var filter = new GameFilter()
		{
			Gamestart = DateTime.Now.Date
		};

		var gameWatches = await _gameWatchManager.GetGameWatchesByFilter(filter);

		await _gameWatchManager.RunInTransactionAsync(conn =>
		{
			foreach (var gameWatch in gameWatches)
			{
				var updatedGame = conn.Find<Game>(gameWatch.GameId);
				gameWatch.HomeTeamName = updatedGame.HomeTeamName;
				gameWatch.AwayTeamName = updatedGame.AwayTeamName;
				gameWatch.GameDateTime = updatedGame.GameDateTime;
				gameWatch.GameDateTimeTBC = updatedGame.GameDateTimeTBC;
				gameWatch.SportId = updatedGame.SportId;

				conn.Update(gameWatch);
			}
		});
	}

	private async Task DeleteOldGameWatches()
	{
		// One minute before local midnight today, which is 23:59 yesterday on the local clock.
		var filter = new GameFilter
		{
			Gameend = DateTime.Now.Date.AddMinutes(-1)
		};

		var gameWatchesToDelete = await _gameWatchManager.GetGameWatchesByFilter(filter);

		await _gameWatchManager.RunInTransactionAsync(conn =>
		{
			foreach (var gameWatch in gameWatchesToDelete)
			{
				conn.Delete(gameWatch);
			}
		});
	}

	/// <summary>
	/// Example: on the 15th the cutoff is 23:59 on the 14th, so a game at 20:00 on the 14th is
	/// deleted and one at 00:00 on the 15th is kept. This uses local time, while LastSync uses UTC.
	/// </summary>
	private async Task DeleteOldGames()
	{
		var filter = new GameFilter
		{
			Gameend = DateTime.Now.Date.AddMinutes(-1)
		};

		var gamesToDelete = await _gameManager.GetItemsAsync(x => x.GameDateTime <= filter.Gameend);

		await _gameManager.RunInTransactionAsync(conn =>
		{
			foreach (var game in gamesToDelete)
			{
				conn.Delete(game);
			}
		});
	}
}
