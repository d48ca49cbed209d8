// Stands in for the Android host/platform: on a phone MauiAppCompatActivity creates the app's window,
// gives the window and its pages platform handlers, answers alerts/action sheets through MAUI's internal
// IAlertManagerSubscription and sends page Appearing. Here the handlers are plain objects, and the dialogs
// are printed and answered by the pluggable Answer* functions.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Handlers;

namespace MauiHost;

public static partial class HostStandIns
{
	/// <summary>Answers an action sheet: (title, options in order: buttons, destruction, cancel) => the chosen text
	/// (null = dismissed). Default: the cancel text.</summary>
	public static Func<string, string[], string> AnswerActionSheet { get; set; }

	/// <summary>Answers an alert: (title, message, accept, cancel) => true for accept. Default: false (cancel).</summary>
	public static Func<string, string, string, string, bool> AnswerAlert { get; set; }

	/// <summary>One line per dialog shown, e.g. "ActionSheet 'Pick' [A|B|Cancel] -> A".</summary>
	public static List<string> Dialogs { get; } = new();

	static readonly Type SubscriptionType =
		typeof(Page).Assembly.GetType("Microsoft.Maui.Controls.Platform.IAlertManagerSubscription", throwOnError: true);

	/// <summary>Creates the app's window as the Android platform would (IApplication.CreateWindow with an activation
	/// state over a MauiContext of <paramref name="services"/>, normally MauiApp.Services), gives the app, the window
	/// and its pages handlers, and hooks dialogs to the Answer* functions. Appearing of the first page is sent by MAUI
	/// itself when the window is added to the app.</summary>
	public static Window AttachWindow(Application app, IServiceProvider services)
	{
		Install();
		if (services?.GetService(typeof(Microsoft.Maui.Dispatching.IDispatcherProvider)) is { } provider && provider.GetType().DeclaringType != typeof(HostStandIns))
			throw new InvalidOperationException("Call HostStandIns.Install() before MauiApp.CreateBuilder(): these services captured MAUI's own dispatcher provider, which has no dispatcher on plain net10.0.");
		var context = new MauiContext(new HostServices(services ?? throw new ArgumentNullException(nameof(services))));
		app.Handler ??= new HostElementHandler(context);
		var window = (Window)((IApplication)app).CreateWindow(new ActivationState(context));
		window.Handler = new HostElementHandler(context);   // maps Content -> gives the page (tree) handlers
		return window;
	}

	/// <summary>Gives a page (and a NavigationPage's stack) a handler, as the platform does when it shows it.</summary>
	public static void AttachPage(Page page, IMauiContext context)
	{
		if (page == null || page.Handler != null)
			return;
		page.Handler = new HostPageHandler(context);
		if (page is IPageContainer<Page> container)
			AttachPage(container.CurrentPage, context);
	}

	static void Record(string line)
	{
		lock (Gate)
			Dialogs.Add(line);
		Print("[dialog] " + line);
	}

	/// <summary>The app's services plus the alert subscription MAUI's AlertManager looks up.</summary>
	sealed class HostServices(IServiceProvider inner) : IServiceProvider, IKeyedServiceProvider
	{
		readonly object _alerts = DispatchProxy.Create(SubscriptionType, typeof(AlertProxy));

		public object GetService(Type serviceType) =>
			serviceType == SubscriptionType ? _alerts : inner.GetService(serviceType);

		public object GetKeyedService(Type serviceType, object serviceKey) =>
			(inner as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey);

		public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
			inner.GetRequiredKeyedService(serviceType, serviceKey);
	}

	/// <summary>Implements the internal IAlertManagerSubscription: prints an action sheet or alert and completes its
	/// TaskCompletionSource (the app shows no prompt; OnPageBusy is ignored).</summary>
	private class AlertProxy : DispatchProxy
	{
		protected override object Invoke(MethodInfo method, object[] args)
		{
			switch (args?.Length > 1 ? args[1] : null)
			{
				case ActionSheetArguments sheet:
					var options = sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null).ToArray();
					try
					{
						var answer = AnswerActionSheet != null ? AnswerActionSheet(sheet.Title, options) : sheet.Cancel;
						Record($"ActionSheet '{sheet.Title}' [{string.Join("|", options)}] -> {answer ?? "(dismissed)"}");
						sheet.SetResult(answer);
					}
					catch (Exception e) { sheet.Result.TrySetException(e); }
					break;
				case AlertArguments alert:
					try
					{
						var accepted = alert.Accept != null && AnswerAlert != null && AnswerAlert(alert.Title, alert.Message, alert.Accept, alert.Cancel);
						Record($"Alert '{alert.Title}': {alert.Message} [{alert.Accept}|{alert.Cancel}] -> {(accepted ? alert.Accept : alert.Cancel)}");
						alert.SetResult(accepted);
					}
					catch (Exception e) { alert.Result.TrySetException(e); }
					break;
			}
			return null;   // all members return void; OnPageBusy is ignored
		}
	}

	/// <summary>Handler for the Application and the Window; for a window it attaches handlers to its page.</summary>
	sealed class HostElementHandler : ElementHandler<IElement, object>
	{
		static readonly PropertyMapper<IElement, HostElementHandler> Mapper = new()
		{
			[nameof(IWindow.Content)] = (h, v) => { if (v is Window w && w.Page != null) AttachPage(w.Page, h.MauiContext); },
		};

		public HostElementHandler(IMauiContext context) : base(Mapper) => SetMauiContext(context);

		protected override object CreatePlatformElement() => new object();
	}

	/// <summary>Handler for pages; for a NavigationPage it completes navigation requests (push/pop) at once.</summary>
	sealed class HostPageHandler : ViewHandler<IView, object>
	{
		static readonly CommandMapper<IView, HostPageHandler> Commands = new()
		{
			[nameof(IStackNavigation.RequestNavigation)] = (h, v, a) =>
			{
				var request = (NavigationRequest)a;
				foreach (var page in request.NavigationStack.OfType<Page>())
					AttachPage(page, h.MauiContext);
				((IStackNavigation)v).NavigationFinished(request.NavigationStack);
			},
		};

		public HostPageHandler(IMauiContext context) : base(new PropertyMapper<IView, HostPageHandler>(), Commands) => SetMauiContext(context);

		protected override object CreatePlatformView() => new object();
	}
}
