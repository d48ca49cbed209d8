/*
 * Holds the opacity and position that one view element binds to. Animations write them step by
 * step; VmFadeToAnimation sets CurrentOpacity.
 */
using LANBELIO.MAUI.Platform.Core.Shared;
using Point = Microsoft.Maui.Graphics.Point;

namespace LANBELIO.MAUI.Platform.Core.Animations;

/// <summary>
/// The animated values of one view element, which the view binds.
/// </summary>
public class ViewElementAnimationViewModel : SubViewModelBase
{
	private double _currentOpacity;
	private Point _currentPosition;

	public double CurrentOpacity
	{
		get => _currentOpacity;
		set
		{
			// An unchanged value returns early, so repeated steps at the same value raise no
			// change notification.
			if (_currentOpacity == value)
				return;

			_currentOpacity = value;
			RaisePropertyChanged(() => CurrentOpacity);
		}
	}

	public Point CurrentPosition
	{
		get => _currentPosition;
		set
		{
			if (_currentPosition == value)
				return;

			_currentPosition = value;
			RaisePropertyChanged(() => CurrentPosition);
		}
	}
}
