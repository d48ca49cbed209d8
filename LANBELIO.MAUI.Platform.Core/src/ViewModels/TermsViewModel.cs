/*
 * Minimal view model whose constructor only sets the page title to "Terms".
 */
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.ViewModels;

public class TermsViewModel : BaseViewModel
{
    public TermsViewModel()
    {
        Title = "Terms";
    }
}
