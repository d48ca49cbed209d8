/*
 * Empty ContentPage subclass that app pages can share as a base.
 */
namespace LANBELIO.MAUI.Platform.Core.Shared
{
    public class PageBase : Microsoft.Maui.Controls.ContentPage
    {
        public PageBase()
        {
        }
    }
}
