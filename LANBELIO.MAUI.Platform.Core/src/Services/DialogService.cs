/*
 * Each method hands back the platform or toolkit task, so callers can await the user's choice or
 * the message being shown.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;

namespace LANBELIO.MAUI.Platform.Core.Services;

/// <summary>
/// Action sheets and confirms on the window's page; toasts and snackbars through the toolkit.
/// </summary>
public class DialogService : IDialogService
{
    /// <summary>
    /// Read on every call, so it follows the window's current page; with no window open the index
    /// throws.
    /// </summary>
    private static Page CurrentPage => Application.Current.Windows[0].Page;

    public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
    {
        return CurrentPage.DisplayActionSheetAsync(title, cancel, destruction, buttons);
    }

    public Task<bool> DisplayConfirm(string title, string message, string accept, string cancel)
    {
        // Gives true when the accept button is pressed and false for cancel.
        return CurrentPage.DisplayAlertAsync(title, message, accept, cancel);
    }

    public Task DisplayToast(string message, ToastDuration duration = ToastDuration.Long, double fontSize = 12)
    {
        return Toast.Make(message, duration, fontSize).Show();
    }

    public Task DisplaySnackBar(string message, string buttonText, double duration, Action action = null)
    {
        // The duration is in milliseconds: 3000 gives a three-second snackbar.
        return Snackbar.Make(message, action, buttonText, TimeSpan.FromMilliseconds(duration)).Show();
    }
}
