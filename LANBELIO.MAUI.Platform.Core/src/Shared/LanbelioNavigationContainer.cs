using FreshMvvm;
using FreshMvvm.Maui;
using LANBELIO.MAUI.Platform.Core.ViewModels;

namespace LANBELIO.MAUI.Platform.Core.Shared;

/// <summary>
/// The flyout shell: the menu (FlyoutMenuPage) and, as detail, a navigation page whose root is
/// the selected root page model; pushes go onto that navigation page.
/// </summary>
public class LanbelioNavigationContainer : FlyoutPage, IFreshNavigationService
{
    public LanbelioNavigationContainer()
    {
        Flyout = FreshPageModelResolver.ResolvePageModel<FlyoutMenuViewModel>(null, this);
        SwitchSelectedRootPageModel<MainViewModel>();
    }

    public Task PushPage(Page page, FreshBasePageModel model, bool modal = false, bool animate = true)
    {
        if (modal)
            return Navigation.PushModalAsync(new NavigationPage(page), animate);

        return ((NavigationPage)Detail).PushAsync(page, animate);
    }

    public Task<FreshBasePageModel> SwitchSelectedRootPageModel<T>() where T : FreshBasePageModel
    {
        var page = FreshPageModelResolver.ResolvePageModel<T>(null, this);
        Detail = new NavigationPage(page);
        IsPresented = false;
        return Task.FromResult((FreshBasePageModel)page.BindingContext);
    }

    public void MenuPresented(bool presented)
    {
        IsPresented = presented;
    }
}
