namespace LANBELIO.MAUI.Platform.Core.Controls;

/// <summary>
/// Shown when the active filters leave no games: one chip per filter that is on.
/// </summary>
public partial class FilterView : ContentView
{
	public FilterView()
	{
		InitializeComponent();
	}
}
