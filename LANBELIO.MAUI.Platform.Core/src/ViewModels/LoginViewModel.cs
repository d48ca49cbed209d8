/*
 * Holds the email and password for the sign-in page and raises change notifications for both. Its
 * login command only shows a toast and writes a debug line.
 */
using System;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.ViewModels;

/// <summary>
///     LoginViewModel
/// </summary>
public class LoginViewModel : BaseViewModel
{
    private readonly IDialogService _dialogService;
    private string _email;
    private string _password;
    public string Email
    {
        get => _email;

        set
        {
            // The ordinal comparison is case-sensitive, so "A@x" replacing "a@x" raises a change.
            // Equal strings, or null replacing null, raise nothing.
            if (string.Equals(_email, value, StringComparison.Ordinal))
                return;
            _email = value;
            RaisePropertyChanged(nameof(Email));
        }
    }

    public string Password
    {
        get => _password;

        set
        {
            if (string.Equals(_password, value, StringComparison.Ordinal))
                return;
            _password = value;
            RaisePropertyChanged(nameof(Password));
        }
    }


    public LoginViewModel(IDialogService dialogService)
    {
        Title = "Sign In";
        _dialogService = dialogService;
    }

    #region Commands

    /// <summary>
    /// Each read of this property creates a new Command. Running it awaits the toast before
    /// logging.
    /// </summary>
    public ICommand LoginCommand => new Command(async () =>
    {
        await _dialogService.DisplayToast("Auto login as User Id 1" , CommunityToolkit.Maui.Core.ToastDuration.Long, 16);
        DD.DL(this, "Login");
    });

    #endregion
}
