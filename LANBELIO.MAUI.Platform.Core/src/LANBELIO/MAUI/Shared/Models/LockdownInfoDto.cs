namespace LANBELIO.MAUI.Shared.Models;

/// <summary>
/// How many days ahead each sport's fixtures are open; sports other than the four named use ExtraDays.
/// </summary>
public class LockdownInfoDto
{
    public int FootballDays { get; set; }
    public int RugbyUnionDays { get; set; }
    public int RugbyLeagueDays { get; set; }
    public int CricketDays { get; set; }
    public int ExtraDays { get; set; }
}
