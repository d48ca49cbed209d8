/*
 * Lists easing curve kinds; all but Linear have In/Out variants.
 */
namespace LANBELIO.MAUI.Platform.Core.Animations;

public enum EasingType
{
	BounceIn, BounceOut,
	CubicIn, CubicInOut, CubicOut,
	Linear,
	SinIn, SinInOut, SinOut,
	SpringIn, SpringOut
}
