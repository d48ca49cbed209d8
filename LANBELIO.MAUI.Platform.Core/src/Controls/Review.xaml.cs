/*
 * Code-behind for a compiled XAML control; its constructor loads the XAML-defined content.
 */
using Microsoft.Maui.Controls.Xaml;

namespace LANBELIO.MAUI.Platform.Core.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class Review
{
    public Review()
    {
        InitializeComponent();
    }
}
