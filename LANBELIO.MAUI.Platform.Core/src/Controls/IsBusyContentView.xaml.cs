namespace LANBELIO.MAUI.Platform.Core.Controls;

/// <summary>
/// The busy overlay of a BaseViewModel: its two lines, a spinner and the progress bar. Mode,
/// MinDisplayDuration and SpinSpeed take the view model's IsBusyMode, IsBusyMinShownDuration and
/// the spinner's turn time in milliseconds.
/// </summary>
public partial class IsBusyContentView : ContentView
{
	public static readonly BindableProperty ModeProperty =
		BindableProperty.Create(nameof(Mode), typeof(int), typeof(IsBusyContentView), 0);

	public static readonly BindableProperty MinDisplayDurationProperty =
		BindableProperty.Create(nameof(MinDisplayDuration), typeof(int), typeof(IsBusyContentView), 0);

	public static readonly BindableProperty SpinSpeedProperty =
		BindableProperty.Create(nameof(SpinSpeed), typeof(int), typeof(IsBusyContentView), 1000);

	public IsBusyContentView()
	{
		InitializeComponent();
	}

	public int Mode
	{
		get => (int)GetValue(ModeProperty);
		set => SetValue(ModeProperty, value);
	}

	/// <summary>
	/// Milliseconds the overlay stays up at least; the view model's HideIsBusy keeps to it.
	/// </summary>
	public int MinDisplayDuration
	{
		get => (int)GetValue(MinDisplayDurationProperty);
		set => SetValue(MinDisplayDurationProperty, value);
	}

	public int SpinSpeed
	{
		get => (int)GetValue(SpinSpeedProperty);
		set => SetValue(SpinSpeedProperty, value);
	}
}
