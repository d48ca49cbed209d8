/*
 * Fades the bound CurrentOpacity from StartOpacity to EndOpacity, writing an interpolated value
 * after each short delay. Begin resets it to StartOpacity first.
 */
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.Animations;

public class VmFadeToAnimation : VmAnimationBase
{
	/// <summary>
	/// The fade runs in 25 steps of DurationMs / 25 each, as VmTranslateToAnimation does.
	/// </summary>
	private readonly float animationSmoothness = 25;

	public double StartOpacity { get; set; }

	public double EndOpacity { get; set; }

	protected override async Task BeginAnimationAsync()
	{
		if (DurationMs <= 0)
		{
			DD.T("Please specify a duration");
			return;
		}

		float t = 0;
		while (t < 1.0)
		{
			// Each delay is DurationMs / 25, truncated to whole milliseconds; for example, 1000 ms
			// gives 40 ms steps.
			await Task.Delay((int)(DurationMs / animationSmoothness));
			AnimatedSubViewModel.CurrentOpacity = StartOpacity + (EndOpacity - StartOpacity) * t;
			t += 1.0f / animationSmoothness;
		}

		// The summed float steps may stop short of 1, so this sets the exact end value.
		AnimatedSubViewModel.CurrentOpacity = EndOpacity;
	}

	protected override void ResetAnimation()
	{
		AnimatedSubViewModel.CurrentOpacity = StartOpacity;
	}
}
