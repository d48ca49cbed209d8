/*
 * MAUI page whose constructor only loads its XAML-defined layout.
 */
using Microsoft.Maui.Controls;

namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class SubscribePage : ContentPage
{
    public SubscribePage()
    {
        // Builds the XAML-declared controls; they don't exist before this runs.
        InitializeComponent();
    }
}
