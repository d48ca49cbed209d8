// Stand-in for Android.Net.Uri and Android.Content.ContentUris (Mono.Android). Linked into the app.
namespace Android.Net
{
    /// <summary>An immutable URI reference, kept as its string form.</summary>
    public sealed class Uri
    {
        private readonly string _text;
        private Uri(string text) => _text = text;

        public static Uri Parse(string uriString)
        {
            System.ArgumentNullException.ThrowIfNull(uriString);
            return new Uri(uriString);
        }

        public override string ToString() => _text;
        public override bool Equals(object obj) => obj is Uri other && other._text == _text;
        public override int GetHashCode() => _text.GetHashCode();
    }
}

namespace Android.Content
{
    public static class ContentUris
    {
        /// <summary>Appends "/id" to the path of <paramref name="contentUri"/>.</summary>
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id)
        {
            System.ArgumentNullException.ThrowIfNull(contentUri);
            return Android.Net.Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id);
        }
    }
}

namespace Android.Provider
{
    public static class CalendarContract
    {
        public static class Events
        {
            public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.calendar/events");
        }
    }
}
