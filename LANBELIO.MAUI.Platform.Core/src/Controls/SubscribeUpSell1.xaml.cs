/*
 * A content view whose XAML is compiled at build time.
 */
namespace LANBELIO.MAUI.Platform.Core.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubscribeUpSell1 : ContentView
    {
        public SubscribeUpSell1()
        {
            // Builds the XAML-declared layout; named children are null before this.
            InitializeComponent();
        }
    }
}
