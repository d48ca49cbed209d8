/*
 * Gives the About Us page its title and nothing else.
 */
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.ViewModels;

public class AboutUsViewModel : BaseViewModel
{
    public AboutUsViewModel()
    {
        Title = "About Us";
    }
}
