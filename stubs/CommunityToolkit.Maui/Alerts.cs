// Stand-in for CommunityToolkit.Maui's Toast and Snackbar alerts (package CommunityToolkit.Maui).
// No platform UI here: Show writes the alert to the console and raises the static Shown event,
// so a host or test can see what the app told the user.
namespace CommunityToolkit.Maui.Core
{
    public enum ToastDuration { Short, Long }
}
namespace CommunityToolkit.Maui.Alerts
{
    using CommunityToolkit.Maui.Core;

    public sealed class Toast
    {
        /// <summary>Raised with the toast's text each time a toast is shown.</summary>
        public static event Action<string> Shown;

        public string Text { get; }
        public ToastDuration Duration { get; }
        public double TextSize { get; }

        private Toast(string text, ToastDuration duration, double textSize)
        {
            Text = text ?? string.Empty;
            Duration = duration;
            TextSize = textSize;
        }

        public static Toast Make(string text, ToastDuration duration = ToastDuration.Short, double textSize = 14)
            => new Toast(text, duration, textSize);

        public Task Show(CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            Console.WriteLine($"[Toast] {Text}");
            Shown?.Invoke(Text);
            return Task.CompletedTask;
        }
    }

    public sealed class Snackbar
    {
        /// <summary>Raised with the snackbar's message each time a snackbar is shown.</summary>
        public static event Action<string> Shown;

        public string Text { get; }
        public Action Action { get; }
        public string ActionButtonText { get; }
        public TimeSpan Duration { get; }

        private Snackbar(string message, Action action, string actionButtonText, TimeSpan duration)
        {
            Text = message ?? string.Empty;
            Action = action;
            ActionButtonText = actionButtonText;
            Duration = duration;
        }

        public static Snackbar Make(string message, Action action = null, string actionButtonText = "OK", TimeSpan? duration = null)
            => new Snackbar(message, action, actionButtonText, duration ?? TimeSpan.FromSeconds(3));

        public Task Show(CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            Console.WriteLine($"[Snackbar] {Text} [{ActionButtonText}]");
            Shown?.Invoke(Text);
            return Task.CompletedTask;
        }
    }
}
