/*
 * Builds the main page from injected services: lays out the XAML, picks the ad unit layouts,
 * cross-links two services, and binds the page to a MainPageModel holding all services.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Mindscape.Raygun4Net;
using LANBELIO.MAUI.Platform.Core.Controls;
using LANBELIO.MAUI.Platform.Core.PageModels;
using LANBELIO.MAUI.Shared.ControlsAndPageModels;
using LANBELIO.MAUI.Shared.Interfaces;
using LANBELIO.MAUI.Shared.Services;

namespace LANBELIO.MAUI.Platform.Core.Pages
{
    [Microsoft.Maui.Controls.Xaml.XamlFilePath("Core/Pages/MainPage.xaml")]
    public partial class MainPage : ContentPage
    {
			
        private bool isWorking = false;

        public DataTemplate DateHeaderTemplate { get; }
       
        public MainPage(OfflineGameApiService offlineGameApiService,
            ISettingsService settingsService, IWhatTimeIsGameService whatTimeIsGameService, IDeviceService deviceService, ITimeZoneService timeZoneService,
            IDatabaseDataService databaseDateService)
        {
        
            // Must run first: it creates the named XAML elements, such as AdUnitHeader and
            // AdUnitFooter, that the next lines use.
            InitializeComponent();

            AdUnitHeader.Control = AdUnitHeader.AdUnitHeaderNoBottomReverse;
            AdUnitFooter.Control = AdUnitFooter.AdUnitFooterStickyToTop;
            
            // Links the two services both ways before the page model receives them, so each can
            // reach the other afterwards.
            offlineGameApiService.TimeZoneService = timeZoneService;
            timeZoneService.OfflineGameApiService = offlineGameApiService;

            BindingContext = new MainPageModel(offlineGameApiService,settingsService,whatTimeIsGameService,deviceService, timeZoneService, databaseDateService);

           
            
            // The factory runs for every cell created, so each date header gets its own
            // GameCoreDateHeader inside a new ViewCell.
            DateHeaderTemplate = new DataTemplate(() =>
            {
	            var gameCoreDateHeader = new GameCoreDateHeader();
	           
	            return new ViewCell {View = gameCoreDateHeader};
            });
        }
        
    }
}
