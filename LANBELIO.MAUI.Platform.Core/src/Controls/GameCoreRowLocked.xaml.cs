/*
 * Applies app-wide font sizes to the name and game-time labels, and sets the game-time grid height
 * from the bound view model before each measure pass.
 */
using LANBELIO.MAUI.Platform.Core;
using LANBELIO.MAUI.Platform.Core.Shared;
using LANBELIO.MAUI.Platform.Core.SubViewModels;

namespace LANBELIO.MAUI.Platform.Core.Controls;

public partial class GameCoreRowLocked
{
    public GameCoreRowLocked()
    {
        InitializeComponent();

        var coreSizeDetails = Shared.AppInfo.Current.GetCoreSizeDetails();

        compName.FontSize = coreSizeDetails.CompNameSize;
        gametimeOffset.FontSize = coreSizeDetails.GameTimeSize;
    }

    protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
    {
        // The height is set before base measuring so this pass uses the current cell height; a
        // non-null context of another type makes the cast throw.
        if (BindingContext != null)
            GameTimeGrid.HeightRequest = ((GameCoreSubViewModel)BindingContext).GameCoreCellHeight;

        return base.MeasureOverride(widthConstraint, heightConstraint);
    }
}
