namespace LANBELIO.MAUI.Platform.Core.Controls;

/// <summary>
/// Shown when no games are stored or none are left once non-TV games are hidden.
/// </summary>
public partial class NoDataView : ContentView
{
	public NoDataView()
	{
		InitializeComponent();
	}
}
