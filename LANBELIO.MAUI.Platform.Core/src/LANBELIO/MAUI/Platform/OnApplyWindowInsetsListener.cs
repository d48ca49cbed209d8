/*
 * Adapts a managed delegate to AndroidX's window-inset listener interface, so inset handling can
 * be supplied as a lambda.
 */
using Android.Views;
using View = Android.Views.View;

namespace LANBELIO.MAUI.Platform;

using System;
using AndroidX.Core.View;
using Java.Lang;

using AndroidX.Core.Graphics;

public class OnApplyWindowInsetsListener : Java.Lang.Object, IOnApplyWindowInsetsListener
{
    private Func<View, WindowInsetsCompat, WindowInsetsCompat> _listener;

    public OnApplyWindowInsetsListener(Func<View, WindowInsetsCompat, WindowInsetsCompat> listener)
    {
        _listener = listener;
    }

    public WindowInsetsCompat OnApplyWindowInsets(View v, WindowInsetsCompat windowInsets)
    {
        // Android receives exactly what the delegate returns.
        return _listener.Invoke(v, windowInsets); 
    }
}
