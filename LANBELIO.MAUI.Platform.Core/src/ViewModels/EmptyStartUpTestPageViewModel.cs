/*
 * View model with no state or behaviour beyond what BaseViewModel provides.
 */
using LANBELIO2023.Shared;
using LANBELIO.MAUI.Platform.Core.Shared;
using FreshMvvm;

namespace LANBELIO.MAUI.Platform.Core.ViewModels
{
    public class EmptyStartUpTestPageViewModel : BaseViewModel
    {
        public EmptyStartUpTestPageViewModel()
        {
        }
    }
}
