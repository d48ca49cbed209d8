/*
 * Ad settings that AdsService reads: the ads switch, seconds per reward, rewarded unit.
 */
namespace LANBELIO.MAUI.Shared.Models;

public class AdSettingsDto
{
    public bool AdsSystemOn { get; set; }
    public int TimeSecondsPerRewardAd { get; set; }
    public string AdUnitRewarded { get; set; }
}
