/*
 * Content view whose constructor loads its XAML-defined layout.
 */
using LANBELIO.MAUI.Shared.Models;

namespace LANBELIO.MAUI.Platform.Core.Controls;

public partial class SubscribeUpsellCoffee : ContentView
{
	public SubscribeUpsellCoffee()
	{
		InitializeComponent();
	}
}
