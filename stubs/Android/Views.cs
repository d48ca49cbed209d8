// Stand-in for Android.Views.View, AndroidX.Core.View (window insets) and AndroidX.Core.Graphics.Insets
// (Mono.Android / Xamarin.AndroidX.Core). Linked into the app; not a project.
namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        /// <summary>
        /// Only stores the four values, whereas the Android view also requests a new layout and
        /// redraw.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }
    }
}
namespace AndroidX.Core.Graphics
{
    public sealed class Insets
    {
        public static readonly Insets None = new Insets(0, 0, 0, 0);

        private Insets(int left, int top, int right, int bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }

        /// <summary>Per side, the larger of the two.</summary>
        public static Insets Max(Insets a, Insets b) =>
            new Insets(System.Math.Max(a.Left, b.Left), System.Math.Max(a.Top, b.Top),
               System.Math.Max(a.Right, b.Right), System.Math.Max(a.Bottom, b.Bottom));

        public override string ToString() => $"Insets{{left={Left}, top={Top}, right={Right}, bottom={Bottom}}}";
    }
}

namespace AndroidX.Core.View
{
    using AndroidX.Core.Graphics;

    public interface IOnApplyWindowInsetsListener
    {
        WindowInsetsCompat OnApplyWindowInsets(global::Android.Views.View v, WindowInsetsCompat insets);
    }

    /// <summary>The space taken by the status bar and the navigation bar.</summary>
    public class WindowInsetsCompat
    {
        private readonly Insets _statusBars;
        private readonly Insets _navigationBars;

        /// <summary>
        /// Keeps just these two bar types, with null meaning no inset; AndroidX has no such public
        /// constructor.
        /// </summary>
        public WindowInsetsCompat(Insets statusBars, Insets navigationBars)
        {
            _statusBars = statusBars ?? Insets.None;
            _navigationBars = navigationBars ?? Insets.None;
        }

        /// <summary>Union (per side, the larger) of the insets of every type in <paramref name="typeMask"/>.</summary>
        public Insets GetInsets(int typeMask)
        {
            var result = Insets.None;
            if ((typeMask & Type.StatusBars()) != 0) result = Insets.Max(result, _statusBars);
            if ((typeMask & Type.NavigationBars()) != 0) result = Insets.Max(result, _navigationBars);
            return result;
        }

        public static class Type
        {
            public static int StatusBars() => 1;
            public static int NavigationBars() => 2;
            /// <summary>
            /// Leaves out the caption bar, which AndroidX includes in SystemBars.
            /// </summary>
            public static int SystemBars() => StatusBars() | NavigationBars();
        }
    }
}
