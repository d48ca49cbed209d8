using LANBELIO.MAUI.Platform.Core;

namespace LANBELIO.MAUI.Platform.Core.Controls;

/// <summary>
/// Reusable header strip displaying the date text and, optionally, a time-zone marker.
/// </summary>
public partial class GameCoreDateHeader : ContentView
{
	public GameCoreDateHeader()
	{
		// Builds the XAML tree; bindings resolve against whatever BindingContext the host
		// supplies.
		InitializeComponent();
	}
}
