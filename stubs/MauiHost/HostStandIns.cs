// Stands in for the Android host/platform: on a phone MAUI's Android layer provides the UI-thread
// dispatcher, MainThread and the device services (AppInfo, Connectivity, DeviceInfo, Browser, Email).
// On plain net10.0 those throw until something fills them; Install() does that.
using System.Reflection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Networking;

namespace MauiHost;

public static partial class HostStandIns
{
	static readonly object Gate = new();
	static bool _installed;

	/// <summary>Where the stand-ins print what the "phone" shows (URLs, e-mails, dialogs). Default Console.Out.</summary>
	public static TextWriter Out { get; set; } = Console.Out;

	/// <summary>E-mails the app composed with Email (in order).</summary>
	public static List<EmailMessage> Emails { get; } = new();

	/// <summary>The dispatcher every thread gets (Application.Current.Dispatcher, BindableObject.Dispatcher).</summary>
	public static IDispatcher Dispatcher { get; } = new HostDispatcher();

	/// <summary>Installs dispatcher, MainThread and device services. Idempotent. Call before MauiApp.CreateBuilder().</summary>
	public static void Install()
	{
		lock (Gate)
		{
			if (_installed)
				return;
			DispatcherProvider.SetCurrent(new HostDispatcherProvider());
			CallInternal(typeof(MainThread), "SetCustomImplementation",
				new Func<bool>(() => true), new Action<Action>(a => Dispatcher.Dispatch(a)));
			CallInternal(typeof(AppInfo), "SetCurrent", new HostAppInfo());
			CallInternal(typeof(Connectivity), "SetCurrent", new HostConnectivity());
			CallInternal(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
			CallInternal(typeof(Browser), "SetDefault", new HostBrowser());
			CallInternal(typeof(Email), "SetDefault", new HostEmail());
			_installed = true;
		}
	}

	static void CallInternal(Type type, string name, params object[] args) =>
		(type.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
			?? throw new MissingMethodException(type.FullName, name)).Invoke(null, args);

	internal static void Print(string text)
	{
		lock (Gate)
			Out?.WriteLine(text);
	}

	sealed class HostDispatcherProvider : IDispatcherProvider
	{
		public IDispatcher GetForCurrentThread() => Dispatcher;
	}

	/// <summary>Runs dispatched work inline (every thread counts as the UI thread); delayed work and timers on pool threads.</summary>
	sealed class HostDispatcher : IDispatcher
	{
		public bool IsDispatchRequired => false;

		public bool Dispatch(Action action)
		{
			ArgumentNullException.ThrowIfNull(action);
			action();
			return true;
		}

		public bool DispatchDelayed(TimeSpan delay, Action action)
		{
			ArgumentNullException.ThrowIfNull(action);
			Task.Delay(delay).ContinueWith(_ => action(), TaskScheduler.Default);
			return true;
		}

		public IDispatcherTimer CreateTimer() => new HostTimer();
	}

	sealed class HostTimer : IDispatcherTimer
	{
		readonly object _lock = new();
		Timer _timer;
		TimeSpan _interval;

		public TimeSpan Interval
		{
			get => _interval;
			set { _interval = value; lock (_lock) _timer?.Change(Period, Period); }
		}

		public bool IsRepeating { get; set; } = true;
		public bool IsRunning { get; private set; }
		public event EventHandler Tick;

		TimeSpan Period => _interval > TimeSpan.Zero ? _interval : TimeSpan.FromMilliseconds(1);

		public void Start()
		{
			lock (_lock)
			{
				if (IsRunning)
					return;
				IsRunning = true;
				_timer = new Timer(_ => OnTick(), null, Period, Period);
			}
		}

		public void Stop()
		{
			lock (_lock)
			{
				if (!IsRunning)
					return;
				IsRunning = false;
				_timer?.Dispose();
				_timer = null;
			}
		}

		void OnTick()
		{
			if (!IsRunning)
				return;
			if (!IsRepeating)
				Stop();
			Tick?.Invoke(this, EventArgs.Empty);
		}
	}

	sealed class HostAppInfo : IAppInfo
	{
		public string PackageName => "com.example.sportslistings";
		public string Name => "Sports Listings";
		public string VersionString => "3.0";
		public Version Version => new(3, 0);
		public string BuildString => "30";
		public void ShowSettingsUI() => Print("[app settings UI]");
		public AppTheme RequestedTheme => AppTheme.Light;
		public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
		public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
	}

	sealed class HostConnectivity : IConnectivity
	{
		/// <summary>
		/// Connectivity is fixed at Wi-Fi with internet access, and handlers added to
		/// ConnectivityChanged are dropped, so the event never fires, unlike MAUI on a phone, which
		/// reports the live network state and raises the event when it changes.
		/// </summary>
		public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.WiFi };
		public NetworkAccess NetworkAccess => NetworkAccess.Internet;
		public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
	}

	sealed class HostDeviceInfo : IDeviceInfo
	{
		public string Model => "Pixel 7";
		public string Manufacturer => "Google";
		public string Name => "Host stand-in phone";
		public string VersionString => "14";
		public Version Version => new(14, 0);
		public DevicePlatform Platform => DevicePlatform.Android;
		public DeviceIdiom Idiom => DeviceIdiom.Phone;
		public DeviceType DeviceType => DeviceType.Physical;
	}

	sealed class HostBrowser : IBrowser
	{
		/// <summary>
		/// Prints the address and reports success without opening anything, whereas MAUI's browser
		/// launches a browser on the device.
		/// </summary>
		public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
		{
			Print($"[browser] open {uri} ({options?.LaunchMode})");
			return Task.FromResult(true);
		}
	}

	sealed class HostEmail : IEmail
	{
		/// <summary>
		/// Always true here, while on a phone MAUI reports whether the device can compose e-mail.
		/// </summary>
		public bool IsComposeSupported => true;

		public Task ComposeAsync(EmailMessage message)
		{
			lock (Gate)
				Emails.Add(message);
			Print($"[email] to: {string.Join(", ", message?.To ?? new())}\n[email] subject: {message?.Subject}\n[email] body:\n{message?.Body}");
			return Task.CompletedTask;
		}
	}
}
