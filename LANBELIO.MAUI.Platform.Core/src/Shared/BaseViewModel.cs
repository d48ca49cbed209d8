/*
 * Holds the title and busy-overlay state that page view models bind to. Every setter raises
 * PropertyChanged only on a real change. ShowIsBusy fills all overlay fields at once, bumps a
 * version counter and restarts a stopwatch. HideIsBusy can wait out the minimum shown time, then
 * uses the version to avoid hiding an overlay that was shown again meanwhile.
 */
using System.Diagnostics;
using System.Linq.Expressions;
using FreshMvvm.Maui;

namespace LANBELIO.MAUI.Platform.Core.Shared;

/// <summary>
/// Base of the page view models: the title and the busy overlay that IsBusyContentView shows.
/// </summary>
public class BaseViewModel : FreshBasePageModel
{
    /// <summary>
    /// Time since the last ShowIsBusy; HideIsBusy subtracts it from the minimum.
    /// </summary>
    private readonly Stopwatch _busyShown = new Stopwatch();
    /// <summary>
    /// Bumped by each ShowIsBusy; a waiting HideIsBusy compares it to see whether the overlay was
    /// shown again.
    /// </summary>
    private int _busyVersion;
    private string _title;
    private bool _isBusy;
    private string _isBusyLine1;
    private string _isBusyLine2;
    private bool _isBusyLine1Visible;
    private bool _isBusyLine2Visible;
    private double _isBusyProgressAmount;
    private int _isBusyMinShownDuration;
    private int _isBusyMode;

    public string Title
    {
        get => _title;
        set
        {
            // Setters here return early on an unchanged value, so bindings get no needless
            // PropertyChanged.
            if (_title == value)
                return;
            _title = value;
            RaisePropertyChanged(nameof(Title));
        }
    }

    public bool IsBusy
    {
        get => _isBusy;
        set
        {
            if (_isBusy == value)
                return;
            _isBusy = value;
            RaisePropertyChanged(nameof(IsBusy));
        }
    }

    public string IsBusyLine1
    {
        get => _isBusyLine1;
        set
        {
            if (_isBusyLine1 == value)
                return;
            _isBusyLine1 = value;
            RaisePropertyChanged(nameof(IsBusyLine1));
        }
    }

    public string IsBusyLine2
    {
        get => _isBusyLine2;
        set
        {
            if (_isBusyLine2 == value)
                return;
            _isBusyLine2 = value;
            RaisePropertyChanged(nameof(IsBusyLine2));
        }
    }

    public bool IsBusyLine1Visible
    {
        get => _isBusyLine1Visible;
        set
        {
            if (_isBusyLine1Visible == value)
                return;
            _isBusyLine1Visible = value;
            RaisePropertyChanged(nameof(IsBusyLine1Visible));
        }
    }

    public bool IsBusyLine2Visible
    {
        get => _isBusyLine2Visible;
        set
        {
            if (_isBusyLine2Visible == value)
                return;
            _isBusyLine2Visible = value;
            RaisePropertyChanged(nameof(IsBusyLine2Visible));
        }
    }

    /// <summary>
    /// From 0 to 1.
    /// </summary>
    public double IsBusyProgressAmount
    {
        get => _isBusyProgressAmount;
        set
        {
            if (_isBusyProgressAmount == value)
                return;
            _isBusyProgressAmount = value;
            RaisePropertyChanged(nameof(IsBusyProgressAmount));
        }
    }

    /// <summary>
    /// Milliseconds the overlay stays up at least once shown.
    /// </summary>
    public int IsBusyMinShownDuration
    {
        get => _isBusyMinShownDuration;
        set
        {
            if (_isBusyMinShownDuration == value)
                return;
            _isBusyMinShownDuration = value;
            RaisePropertyChanged(nameof(IsBusyMinShownDuration));
        }
    }

    public int IsBusyMode
    {
        get => _isBusyMode;
        set
        {
            if (_isBusyMode == value)
                return;
            _isBusyMode = value;
            RaisePropertyChanged(nameof(IsBusyMode));
        }
    }

    public void ShowIsBusy(string line1, string line2 = null, int minShownMs = 0, int mode = 0)
    {
        // Bumped first, so a HideIsBusy still waiting on an earlier minimum leaves this overlay
        // up.
        _busyVersion++;
        IsBusyLine1 = line1;
        IsBusyLine2 = line2;
        // Null or empty lines are hidden rather than shown blank.
        IsBusyLine1Visible = !string.IsNullOrEmpty(line1);
        IsBusyLine2Visible = !string.IsNullOrEmpty(line2);
        // Progress restarts from zero for each new overlay.
        IsBusyProgressAmount = 0;
        IsBusyMinShownDuration = minShownMs;
        IsBusyMode = mode;
        // The minimum shown time counts from here.
        _busyShown.Restart();
        // Set last, so the overlay appears with its lines, mode and minimum already in place.
        IsBusy = true;
    }

    /// <summary>
    /// With keepMinShown the overlay stays until IsBusyMinShownDuration has passed since it was
    /// shown; a ShowIsBusy in the meantime keeps it up.
    /// </summary>
    public async void HideIsBusy(bool keepMinShown = false)
    {
        // Captured before any wait and compared after it.
        var version = _busyVersion;
        // Example: a 1500 ms minimum shown 400 ms ago leaves 1100 ms to wait; after 2000 ms it is
        // negative and the overlay goes at once.
        var remaining = IsBusyMinShownDuration - _busyShown.ElapsedMilliseconds;
        if (keepMinShown && remaining > 0)
        {
            // The method is async void, so its caller continues at this await and the overlay goes
            // later.
            await Task.Delay((int)remaining);
            // A ShowIsBusy during the wait changed the version, so this older hide is dropped.
            if (version != _busyVersion)
                return;
        }

        // Without keepMinShown the overlay goes at once, whatever the minimum.
        IsBusy = false;
    }

    public void SetIsBusyProgress(float progress)
    {
        // The float is widened to double and stored as given; the 0-to-1 range is not checked
        // here.
        IsBusyProgressAmount = progress;
    }

    public void AddToBusyDot()
    {
        // Appends one dot per call: "Loading" becomes "Loading." and then "Loading.."; a null line
        // becomes ".". IsBusyLine2Visible is left unchanged, so a line that ShowIsBusy hid stays
        // hidden.
        IsBusyLine2 += ".";
    }

    protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
    {
        // Takes a lambda such as () => Title and raises for the member's name, here Title; the
        // cast throws InvalidCastException when the body is not a member access.
        RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
    }
}
