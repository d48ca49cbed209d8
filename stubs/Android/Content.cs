// Stand-in for Android.Content.Intent (Mono.Android): a description of something the app asks the
// phone to do. Keeps action, data and extras so a run or test can read them. Linked into the app.
namespace Android.Content
{
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionInsert = "android.intent.action.INSERT";

        private readonly System.Collections.Generic.Dictionary<string, object> _extras = new();

        public Intent(string action) => Action = action;

        public Intent(string action, Android.Net.Uri uri) : this(action) => Data = uri;

        public string Action { get; }
        public Android.Net.Uri Data { get; private set; }
        public System.Collections.Generic.IReadOnlyDictionary<string, object> Extras => _extras;

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent PutExtra(string name, long value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, string value) => Put(name, value);

        private Intent Put(string name, object value)
        {
            _extras[name] = value;
            return this;
        }

        public override string ToString()
        {
            var extras = string.Join(", ", System.Linq.Enumerable.Select(_extras, kv => $"{kv.Key}={kv.Value}"));
            return $"Intent {{ action={Action}, data={Data}, extras={{{extras}}} }}";
        }
    }
}
