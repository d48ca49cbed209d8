// Stand-in for Android.App.Activity (Mono.Android) and for MAUI's Android-only
// Microsoft.Maui.ApplicationModel.Platform.CurrentActivity. Compiled into the app, this Platform
// deliberately shadows MAUI's own type of that name (warning CS0436). The activity starts nothing:
// it records each intent it is asked to start and prints it, so a run shows what the app asked of
// the phone. Linked into the app; not a project.
namespace Android.App
{
    public class Activity : Java.Lang.Object
    {
        private readonly System.Collections.Generic.List<Android.Content.Intent> _started = new();

        /// <summary>Every intent this activity was asked to start, oldest first.</summary>
        public System.Collections.Generic.IReadOnlyList<Android.Content.Intent> StartedIntents
        {
            get { lock (_started) return _started.ToArray(); }
        }

        /// <summary>Raised with the printed line of each intent started, so a host can show it.</summary>
        public static event System.Action<string> Started;

        public void StartActivity(Android.Content.Intent intent) => Record(intent, "StartActivity");

        public void StartActivityForResult(Android.Content.Intent intent, int requestCode) =>
            Record(intent, $"StartActivityForResult(requestCode={requestCode})");

        private void Record(Android.Content.Intent intent, string how)
        {
            System.ArgumentNullException.ThrowIfNull(intent);
            lock (_started) _started.Add(intent);
            var line = $"[Activity] {how}: {intent}";
            System.Console.WriteLine(line);
            Started?.Invoke(line);
        }
    }
}

namespace Microsoft.Maui.ApplicationModel
{
    public static class Platform
    {
        /// <summary>The activity in front; settable so a host or test can put in its own.</summary>
        public static global::Android.App.Activity CurrentActivity { get; set; } = new global::Android.App.Activity();
    }
}
