/*
 * Wraps a database Channel for display: the constructor copies its name and ID and turns its Logo
 * file name into two image names, which ChannelSource and ChannelSourceSmall join to a shared base
 * URL each time they are read.
 */
using System.Text.RegularExpressions;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.SubViewModels;

public class ChannelSubViewModel
{
    private Channel _channel;
    private readonly string _channelSource;
    private readonly string _channelSourceSmall;

    public ChannelSubViewModel(Channel channel)
    {
        // A null channel leaves every property at its default, so both URLs then equal the bare
        // base URL and Name stays null.
        if (channel == null)
        {
            DD.T("Channel null, skipping ...");
            return;
        }

        _channel = channel;
        Name = channel.Name;

        ChannelId = channel.ID;

        // Lowercasing first lets the lowercase extension patterns also match uppercase ones; e.g.
        // "News-24.JPG" becomes "news24", giving "news242x.png" and "smnews242x.png". The patterns
        // match anywhere in the name, not only at its end.
        var image = Regex.Replace(channel.Logo.ToLower(), @"\.gif", "");
        image = Regex.Replace(image, @"\.jpg", "");
        image = Regex.Replace(image, @"\.jpeg", "");
        image = Regex.Replace(image, "-", "");
        _channelSource = image + "2x.png";
        _channelSourceSmall = "sm" + _channelSource;
    }

    public string Name { get; private set; }

    private static string UrlBase = "https://www.tvfixtures.example/images/app/ios/channels/";
    public string ChannelSource => UrlBase + _channelSource;
    public string ChannelSourceSmall => UrlBase + _channelSourceSmall;
    public int ChannelId { get; private set; }

    public override string ToString()
    {
        return Name + " - " + ChannelId + " - " + ChannelSource;
    }
}
