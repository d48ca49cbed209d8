/*
 * Pads a view so its content clears the system bars, setting top and bottom padding from their
 * insets.
 */
using AndroidX.Core.Graphics;
using AndroidX.Core.View;
using Android.Views;
using View = Android.Views.View;

namespace LANBELIO.MAUI.Platform;

public class WindowInsetsHandler : Java.Lang.Object, IOnApplyWindowInsetsListener
{
    public WindowInsetsCompat OnApplyWindowInsets(View view, WindowInsetsCompat insets)
    {
        var systemBars = insets.GetInsets(WindowInsetsCompat.Type.SystemBars());
        // Existing left and right padding are kept, so side insets are ignored.
        view.SetPadding(view.PaddingLeft, systemBars.Top, view.PaddingRight, systemBars.Bottom);

        return insets;
    }
}
