/*
 * Moves a sub-view-model's CurrentPosition from StartPosition to EndPosition in fixed
 * interpolation steps spread evenly across DurationMs; resetting puts it back at StartPosition.
 */
using System;
using LANBELIO.MAUI.Platform.Core.Shared;
using Point = Microsoft.Maui.Graphics.Point;

namespace LANBELIO.MAUI.Platform.Core.Animations;

public class VmTranslateToAnimation : VmAnimationBase
{
	/// <summary>
	/// Number of steps per run; with DurationMs 500 each delay is 20 ms.
	/// </summary>
	private readonly float animationSmoothness = 25;

	public Point StartPosition { get; set; }

	public Point EndPosition { get; set; }

	protected override async Task BeginAnimationAsync()
	{
		// A zero or negative duration leaves the position untouched.
		if (DurationMs <= 0)
		{
			DD.T("Please specify a duration");
			return;
		}

		float t = 0;
		while (t < 1.0)
		{
			await Task.Delay((int)(DurationMs / animationSmoothness));

			AnimatedSubViewModel.CurrentPosition = Lerp(StartPosition, EndPosition, t);
			t += 1.0f / animationSmoothness;
		}

		// The loop exits before applying t = 1, so this snaps exactly to the end.
		AnimatedSubViewModel.CurrentPosition = EndPosition;
	}

	protected override void ResetAnimation()
	{
		AnimatedSubViewModel.CurrentPosition = StartPosition;
	}

	private float Lerp(float firstFloat, float secondFloat, float by)
	{
		return firstFloat + (secondFloat - firstFloat) * by;
	}

	private Point Lerp(Point firstVector, Point secondVector, float by)
	{
		var retX = Lerp((float)firstVector.X, (float)secondVector.X, by);
		var retY = Lerp((float)firstVector.Y, (float)secondVector.Y, by);
		return new Point(retX, retY);
	}
}
