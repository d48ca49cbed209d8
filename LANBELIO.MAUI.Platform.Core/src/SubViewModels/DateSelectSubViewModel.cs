/*
 * Plain data holder for one date choice: its label, start, end and DateSelectType.
 */
namespace LANBELIO.MAUI.Platform.Core.SubViewModels;

public class DateSelectSubViewModel
{
    public string DateText { get; set; }
    public DateTime DateStart { get; set; }
    public DateTime DateEnd { get; set; }
    public DateSelectType DateSelectType { get; set; }
}
