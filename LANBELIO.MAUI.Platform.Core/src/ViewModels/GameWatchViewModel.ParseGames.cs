using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.SubViewModels;

namespace LANBELIO.MAUI.Platform.Core.ViewModels;

public partial class GameWatchViewModel
{
    /// <summary>
    /// The watched games as rows, with the same headers and lock rule as What's On: the stored
    /// game where it still exists, else one made from the fields the watch copied.
    /// </summary>
    private async Task ParseGames(List<GameWatch> gameWatches)
    {
        var games = new List<Game>();
        foreach (var watch in gameWatches)
        {
            games.Add(await _gameManager.Get(watch.GameId) ?? new Game
            {
                ID = watch.GameId,
                SportId = watch.SportId,
                HomeTeamName = watch.HomeTeamName,
                AwayTeamName = watch.AwayTeamName,
                GameDateTime = watch.GameDateTime,
                GameDateTimeTBC = watch.GameDateTimeTBC,
                FixtureText = watch.FixtureText,
                GameTypeId = watch.GameTypeId
            });
        }

        var unlocked = _subscribed || _adsService.AdTimeLeftSeconds > 0;
        foreach (var row in await GameCoreRows.Build(this, games, _sportManager, _setting, unlocked, _gameChannelCache))
            GameCollection.Add(row);
    }
}
