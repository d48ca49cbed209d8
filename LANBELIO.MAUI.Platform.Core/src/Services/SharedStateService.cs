namespace LANBELIO.MAUI.Platform.Core.Services;

/// <summary>
/// State shared between page models, one instance for the app.
/// </summary>
public class SharedStateService
{
    /// <summary>
    /// The last menu command pressed, so pressing it again only closes the menu.
    /// </summary>
    public string LastCommand { get; set; }
}
