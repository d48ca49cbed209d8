namespace LANBELIO.MAUI.Platform.Core.Animations;

/// <summary>
/// An animation that steps a property of a view model over time; the view binds that property.
/// </summary>
public abstract class VmAnimationBase
{
	public int DurationMs { get; set; }

	public ViewElementAnimationViewModel AnimatedSubViewModel { get; set; }

	/// <summary>
	/// Puts the view model at the start value, then runs the animation to its end.
	/// </summary>
	public async Task Begin()
	{
		ResetAnimation();
		await BeginAnimationAsync();
	}

	protected abstract Task BeginAnimationAsync();

	protected abstract void ResetAnimation();
}
