using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The window shows the flyout container, What's On first.
    /// </summary>
    protected override Window CreateWindow(IActivationState activationState)
    {
        return new Window(new LanbelioNavigationContainer());
    }
}
