/*
 * Table row for a fixture, with team, competition and sport details copied inline and its channel
 * IDs kept as one comma-separated string; SetChannels and GetChannels convert that string to and
 * from an int array.
 */
using SQLite;
using System.Linq;
using LANBELIO.MAUI.Platform.Core.Interfaces;

namespace LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

public class Game : DatabaseEntityBase, IDatabaseEntity
{

    [PrimaryKey]
    public override int ID { get; set; }

    public int Competitionid { get; set; }
    public string CompetitionName { get; set; }

    public int HomeTeamId { get; set; }
    public int AwayTeamId { get; set; }
    public string HomeTeamName { get; set; }

    public string AwayTeamName { get; set; }
    public DateTime GameDateTime { get; set; }
    public int GameDateTimeTBC { get; set; }
    public int SportId { get; set; }

    public string StageName { get; set; }

    public DateTime DateUpdated { get; set; }

    public string ChannelIdCSV { get; set; }

    public int Status { get; set; }
    public int GameTypeId { get; set; }

    public string FixtureText { get; set; }

    public bool Favourite { get; set; }


    /// <summary>
    /// Appends each ID with a trailing comma, then drops the last character; e.g. [3, 7] builds
    /// "3,7," and stores "3,7".
    /// </summary>
    public void SetChannels(int[] channels)
    {
        ChannelIdCSV = "";
        foreach (int id in channels)
        {
            ChannelIdCSV += $"{id},";
        }
        if (ChannelIdCSV.Length > 0)
            ChannelIdCSV = ChannelIdCSV.Substring(0, ChannelIdCSV.Count() - 1);
    }

    public class GameChannel
    {
        int Channel { get; set; }

    }

    /// <summary>
    /// Any piece that does not parse becomes 0; e.g. "3,x,7" returns [3, 0, 7].
    /// </summary>
    public int[] GetChannels()
    {
        int i;
        return ChannelIdCSV.Split(',').Select(s => int.TryParse(s, out i) ? i : 0).ToArray();
    }
}
