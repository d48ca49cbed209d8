/*
 * Plain data holder for a sport's ID, image and display name.
 */
namespace LANBELIO.MAUI.Platform.Core.SubViewModels;

public class SportSubViewModel
{
    public int Id { get; set; }
    public string Image { get; set; }
    public string Name { get; set; }
}
