// Stand-in for the app's server: the shape of fixtures.json, the data the stand-in serves.
using LANBELIO.MAUI.CoreApiClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LanbelioServer;

/// <summary>
/// Everything in fixtures.json. Sports, teams, competitions and channels all count as updated at
/// DateUpdated. Games are kept raw: each row is a GameDto plus "day" (days after today, UTC),
/// "time" ("HH:mm" UTC) and "channelIds"; FixtureServer turns them into GameDto per request.
/// </summary>
public sealed class FixtureData
{
    public DateTimeOffset DateUpdated { get; set; }
    public LockdownInfoResponse Lockdown { get; set; }
    public AdSettingsResponse AdSettings { get; set; }
    public VersionInfoResponse Version { get; set; }
    public List<SportDto> Sports { get; set; }
    public List<CompetitionDto> Competitions { get; set; }
    public List<TeamDto> Teams { get; set; }
    public List<ChannelDto> Channels { get; set; }
    public List<JObject> Games { get; set; }

    public static FixtureData Load(string path)
    {
        var data = JsonConvert.DeserializeObject<FixtureData>(File.ReadAllText(path));
        data.Competitions.ForEach(c => c.DateUpdated = data.DateUpdated);
        data.Teams.ForEach(t => t.DateUpdated = data.DateUpdated);
        data.Channels.ForEach(c => c.DateUpdated = data.DateUpdated);
        return data;
    }
}
