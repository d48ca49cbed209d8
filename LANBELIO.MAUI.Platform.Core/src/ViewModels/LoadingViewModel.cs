/*
 * Empty view model for the loading page, carrying only BaseViewModel behaviour.
 */
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.ViewModels;

public class LoadingViewModel : BaseViewModel
{
    public LoadingViewModel()
    {
    }
}
