/*
 * Code-behind of the settings page: the view model's events are subscribed in OnAppearing and
 * unsubscribed in OnDisappearing, so each subscribe is paired with an unsubscribe.
 */
using LANBELIO.MAUI.Platform.Core.ViewModels;

namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class SettingsPage : ContentPage
{
    public SettingsPage()
    {
        InitializeComponent();
    }

    private SettingsViewModel ViewModel => (SettingsViewModel)BindingContext;

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ViewModel.SubscribeEvents();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        ViewModel.UnsubscribeEvents();
    }
}
