using LANBELIO.MAUI.Platform.Core.SubViewModels;

namespace LANBELIO.MAUI.Platform.Core.Controls;

/// <summary>
/// An unlocked game row (row style 0): competition, teams or the fixture text of a non-team
/// event, the channel logos, and the sport icon over the kick-off time.
/// </summary>
public partial class GameCoreRow
{
    public GameCoreRow()
    {
        InitializeComponent();

        var coreSizeDetails = Shared.AppInfo.Current.GetCoreSizeDetails();
        compName.FontSize = coreSizeDetails.CompNameSize;
        teamNames.FontSize = coreSizeDetails.TeamNameSize;
        fixtureText.FontSize = coreSizeDetails.TeamNameSize;
        gametimeOffset.FontSize = coreSizeDetails.GameTimeSize;
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        if (BindingContext is GameCoreSubViewModel game)
        {
            teamNames.IsVisible = game.GameTypeId != (int)ViewModels.GameTypeId.NoneTeam;
            fixtureText.IsVisible = !teamNames.IsVisible;
        }
    }
}
