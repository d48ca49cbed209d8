using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Shared;
using AppInfo = LANBELIO.MAUI.Platform.Core.Shared.AppInfo;

namespace LANBELIO.MAUI.Platform.Core.SubViewModels;

/// <summary>
/// The rows of a game list, shared by What's On and You're Watching.
/// </summary>
public static class GameCoreRows
{
    /// <summary>
    /// A date header before the first game of each local day, then one row per game; a game past
    /// its lockdown days is a locked row unless unlocked (subscribed or a reward running).
    /// Unlocked rows take their channels from the cache.
    /// </summary>
    public static async Task<List<GameCoreSubViewModel>> Build(IGameCommandHandler commandHandler, IEnumerable<Game> games,
        SportManager sportManager, Setting setting, bool unlocked, GameChannelCache gameChannelCache)
    {
        var rows = new List<GameCoreSubViewModel>();
        var cellHeight = AppInfo.Current.GetCoreSizeDetails().PortraitCellSize;
        DateTime? lastDay = null;
        foreach (var game in games)
        {
            var localTime = game.GameDateTime.WithSettingOffset(setting);
            if (lastDay != localTime.Date)
            {
                lastDay = localTime.Date;
                var tzOffset = setting.GetBaseOffset(game.GameDateTime);
                rows.Add(new GameCoreSubViewModel(commandHandler, game, sportManager, setting)
                {
                    RowType = GameCoreRowType.DateHeader,
                    DateHeaderText = localTime.GameDateSectionFormat(),
                    DateHeaderTmzText = $"GMT {(tzOffset < 0 ? "-" : "+")}{Math.Abs(tzOffset)}",
                    IsTmzVisible = true
                });
            }

            var row = new GameCoreSubViewModel(commandHandler, game, sportManager, setting)
            {
                GameCoreCellHeight = cellHeight,
                RowType = !unlocked && AppInfo.Current.IsLocked(game) ? GameCoreRowType.GameLocked : GameCoreRowType.Game
            };
            if (row.RowType == GameCoreRowType.Game)
            {
                await row.ProcessChannelsFromCache(gameChannelCache);
                row.ChannelsVisible = true;
            }

            rows.Add(row);
        }

        return rows;
    }
}
