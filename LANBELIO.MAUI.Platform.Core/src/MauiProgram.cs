/*
 * Builds the MAUI app and its dependency container. The file helper, database service, data
 * managers and app services are each registered as one app-wide instance. Every non-abstract page
 * or page model type in this assembly that has a public constructor is registered as transient, so
 * each resolve gets a fresh one. After Build, the service provider is handed to two static
 * holders, so code outside constructor injection can resolve services.
 */
using FreshMvvm;
using LANBELIO.MAUI.Platform.Core.Database;
using LANBELIO.MAUI.Platform.Core.Interfaces;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.ViewModels;

namespace LANBELIO.MAUI.Platform.Core;

/// <summary>
/// The start the platform calls: builds the app with its services.
/// </summary>
public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();

        var services = builder.Services;
        services.AddSingleton<IFileHelper, FileHelper>();
        // Built through a factory that resolves IFileHelper from the container.
        services.AddSingleton<ICoreDatabaseService>(s => new CoreDatabaseService(s.GetRequiredService<IFileHelper>()));
        services.AddSingleton<ChannelManager>();
        services.AddSingleton<CompetitionManager>();
        services.AddSingleton<GameManager>();
        services.AddSingleton<GameWatchManager>();
        services.AddSingleton<SettingManager>();
        services.AddSingleton<SportManager>();
        services.AddSingleton<TeamManager>();
        services.AddSingleton<StatsApiManager>();
        services.AddSingleton<SubscribeManager>();
        services.AddSingleton<DataManager>();
        services.AddSingleton<SyncManager>();
        services.AddSingleton<AdsService>();
        services.AddSingleton<SubscriptionService>();
        // Resolves to the same SubscriptionService instance, so both types share one state.
        services.AddSingleton<ISubscriptionService>(s => s.GetRequiredService<SubscriptionService>());
        services.AddSingleton<UpsellService>();
        services.AddSingleton<GameChannelCache>();
        services.AddSingleton<SharedStateService>();
        services.AddSingleton<IDialogService, DialogService>();
        services.AddSingleton<IErrorLogService, ErrorLogService>();

        var assembly = typeof(MauiProgram).Assembly;
        // GetConstructors lists public instance constructors only, so types without one are
        // skipped.
        foreach (var type in assembly.GetTypes().Where(t => !t.IsAbstract && (typeof(FreshMvvm.Maui.FreshBasePageModel).IsAssignableFrom(t) || typeof(Page).IsAssignableFrom(t)) && t.GetConstructors().Length > 0))
            services.AddTransient(type);

        var app = builder.Build();
        ServiceHelper.Services = app.Services;
        FreshPageModelResolver.Services = app.Services;
        return app;
    }
}
