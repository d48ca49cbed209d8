/*
 * Four settable integer sizes, with defaults, for portrait cells, competition names, team names
 * and game times.
 */
namespace LANBELIO.MAUI.Platform.Core.Shared;

public class CoreSizeDetails
{
    public int PortraitCellSize { get; set; } = 54;
    public int CompNameSize { get; set; } = 10;
    public int TeamNameSize { get; set; } = 12;
    public int GameTimeSize { get; set; } = 18;
}
