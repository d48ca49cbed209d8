using LANBELIO2023.Shared;
using static LANBELIO2023.Shared.Constants;
using LANBELIO.MAUI.Platform.Core.Shared;
using CommunityToolkit.Maui.Views;
using FreshMvvm;

namespace LANBELIO.MAUI.Platform.Core.ViewModels
{
    /// <summary>
    /// Has no state or commands of its own.
    /// </summary>
    public class EmptyStartUpTestPageViewModel : ViewModelBase
    {
        public EmptyStartUpTestPageViewModel()
        {
        }
    }
}
