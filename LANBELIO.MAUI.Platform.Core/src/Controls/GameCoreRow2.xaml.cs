using LANBELIO.MAUI.Platform.Core.SubViewModels;

namespace LANBELIO.MAUI.Platform.Core.Controls;

/// <summary>
/// An unlocked game row (row style 1): the kick-off time first, then the competition, the teams on
/// two lines (or the fixture text of a non-team event) and the channel logos.
/// </summary>
public partial class GameCoreRow2
{
    public GameCoreRow2()
    {
        InitializeComponent();

        var coreSizeDetails = Shared.AppInfo.Current.GetCoreSizeDetails();
        compName.FontSize = coreSizeDetails.CompNameSize;
        homeTeam.FontSize = awayTeam.FontSize = fixtureText.FontSize = coreSizeDetails.TeamNameSize;
        gametimeOffset.FontSize = coreSizeDetails.GameTimeSize;
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        if (BindingContext is GameCoreSubViewModel game)
        {
            homeTeam.IsVisible = awayTeam.IsVisible = game.GameTypeId != (int)ViewModels.GameTypeId.NoneTeam;
            fixtureText.IsVisible = !homeTeam.IsVisible;
        }
    }
}
