// Stand-in for FreshMvvm.Maui's navigation: core methods, the navigation service contract and the
// resolver that turns a page model type into its page by name (FooViewModel -> FooPage).
using FreshMvvm.Maui;
using Microsoft.Extensions.DependencyInjection;

namespace FreshMvvm;

public interface IFreshNavigationService
{
    Task PushPage(Page page, FreshBasePageModel model, bool modal = false, bool animate = true);

    Task<FreshBasePageModel> SwitchSelectedRootPageModel<T>() where T : FreshBasePageModel;
}

public interface IPageModelCoreMethods
{
    Task PushPageModel<T>(object data, bool modal = false, bool animate = true) where T : FreshBasePageModel;

    Task<FreshBasePageModel> SwitchSelectedRootPageModel<T>() where T : FreshBasePageModel;
}

public class PageModelCoreMethods : IPageModelCoreMethods
{
    private readonly FreshBasePageModel _pageModel;

    public PageModelCoreMethods(FreshBasePageModel pageModel)
    {
        _pageModel = pageModel;
    }

    public Task PushPageModel<T>(object data, bool modal = false, bool animate = true) where T : FreshBasePageModel
    {
        var navigation = _pageModel.CurrentNavigationService;
        var page = FreshPageModelResolver.ResolvePageModel<T>(data, navigation);
        return navigation.PushPage(page, (FreshBasePageModel)page.BindingContext, modal, animate);
    }

    public Task<FreshBasePageModel> SwitchSelectedRootPageModel<T>() where T : FreshBasePageModel
    {
        return _pageModel.CurrentNavigationService.SwitchSelectedRootPageModel<T>();
    }
}

public static class FreshPageModelResolver
{
    /// <summary>The app's services; page models and pages are created through them.</summary>
    public static IServiceProvider Services { get; set; }

    /// <summary>
    /// Creates the page model and its page (found by name in the page model's assembly), joins
    /// them and calls Init with the data.
    /// </summary>
    public static Page ResolvePageModel<T>(object data, IFreshNavigationService navigation) where T : FreshBasePageModel
    {
        var modelType = typeof(T);
        var pageName = modelType.Name.Replace("PageModel", "Page").Replace("ViewModel", "Page");
        var pageType = modelType.Assembly.GetTypes().FirstOrDefault(t => t.Name == pageName && typeof(Page).IsAssignableFrom(t))
            ?? throw new InvalidOperationException($"No page named {pageName} for {modelType.Name}");

        var model = (FreshBasePageModel)ActivatorUtilities.GetServiceOrCreateInstance(Services, modelType);
        var page = (Page)ActivatorUtilities.GetServiceOrCreateInstance(Services, pageType);
        model.CurrentNavigationService = navigation;
        model.CoreMethods = new PageModelCoreMethods(model);
        model.WirePage(page);
        model.Init(data);
        return page;
    }
}
