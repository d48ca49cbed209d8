/*
 * Presents one Game as a list row: the constructor copies the game's fields, looks up the sport's
 * listing image through SportManager and wires two commands that hand this row to an
 * IGameCommandHandler. The date and time properties read the stored Game on each access, with the
 * Setting's offset applied for display. ChannelsCollection starts empty and is filled only when
 * ProcessChannelsFromCache is called after construction.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.SubViewModels;

public class GameCoreSubViewModel
{
    private readonly Game _game;
    private readonly Setting _setting;

    public ICommand ViewAdCommand { get; set; }
    public ICommand SubscribeCommand { get; set; }
    public double GameCoreCellHeight { get; set; }
    public int GameId { get; set; }
    public GameCoreRowType RowType { get; set; }
    public string DateHeaderText { get; set; }
    public string DateHeaderTmzText { get; set; }
    public bool IsTmzVisible { get; set; }
    public ObservableCollection<ChannelSubViewModel> ChannelsCollection { get; set; } = new();
    public string HomeTeamName { get; set; }
    public int HomeTeamId { get; }
    public string CompetitionName { get; set; }
    public string StageName { get; set; }
    public string AwayTeamName { get; set; }
    public int AwayTeamId { get; private set; }
    public string SportImage { get; set; }
    public bool ChannelsVisible { get; set; }
    public int SportId { get; set; }
    public DateTime GameDateTime => _game.GameDateTime;
    public DateTime GameDateTimeOffset => _game.GameDateTime.WithSettingOffset(_setting);
    /// <summary>
    /// A GameDateTimeTBC of 1 shows "TBC"; any other value shows the offset time in 24-hour HH:mm
    /// form, e.g. 19:45.
    /// </summary>
    public string GameTimeOffset => GameDateTimeTBC == 1 ? "TBC" : GameDateTimeOffset.ToString("HH:mm");
    public int GameDateTimeTBC { get; set; }
    public int GameTypeId { get; set; }
    public string FixtureText { get; set; }

    public GameCoreSubViewModel(IGameCommandHandler commandHandler, Game game, SportManager sportManager,
        Setting setting)
    {
        _game = game;
        _setting = setting;
        GameId = game.ID;
        CompetitionName = game.CompetitionName;
        StageName = game.StageName;
        AwayTeamName = game.AwayTeamName;
        AwayTeamId = game.AwayTeamId;
        HomeTeamName = game.HomeTeamName;
        HomeTeamId = game.HomeTeamId;
        SportImage = sportManager.GetSportData(game.SportId).ListingVertPath;
        SportId = game.SportId;
        FixtureText = game.FixtureText;
        GameTypeId = game.GameTypeId;
        GameDateTimeTBC = game.GameDateTimeTBC;

        // Each lambda captures this instance, so the handler receives the row whose command was
        // executed.
        ViewAdCommand = new Command(() => { commandHandler.OnViewAdCommand(this); });
        SubscribeCommand = new Command(() => { commandHandler.OnSubscribeCommand(this); });
    }

    public async Task ProcessChannelsFromCache(GameChannelCache gameChannelCache)
    {
        var channelViewModels = await gameChannelCache.GetGameChannel(_game.ID);
        // Assigns a new collection built from the cached channel view models instead of adding to
        // the existing one; this class raises no change notification for it.
        ChannelsCollection = new ObservableCollection<ChannelSubViewModel>(channelViewModels);
    }
}
