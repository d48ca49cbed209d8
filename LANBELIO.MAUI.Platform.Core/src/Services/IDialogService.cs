/*
 * Declares asynchronous dialog calls for action sheets, confirmations, toasts and snack bars,
 * using the CommunityToolkit toast duration type.
 */
using CommunityToolkit.Maui.Core;

namespace LANBELIO.MAUI.Platform.Core.Services;

public interface IDialogService {
    Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);
    Task<bool> DisplayConfirm(string title, string message, string accept, string cancel);
    /// <summary>
    /// Callers that omit options get a long toast at font size 12.
    /// </summary>
    Task DisplayToast(string message, ToastDuration duration = ToastDuration.Long, double fontSize = 12);
    /// <summary>
    /// The snack bar action is optional and defaults to null.
    /// </summary>
    Task DisplaySnackBar(string message, string buttonText, double duration, Action action = null);
}
