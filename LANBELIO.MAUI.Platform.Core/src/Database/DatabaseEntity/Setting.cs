using SQLite;
using LANBELIO.MAUI.Platform.Core.Interfaces;

namespace LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

/// <summary>
/// The app's settings, kept as the single row with ID 1 (see SettingManager). Fields starting
/// with S hold the subscription state, Stat* the usage counters behind the upsell prompts.
/// </summary>
public class Setting : DatabaseEntityBase, IDatabaseEntity
{
    [PrimaryKey]
    public override int ID { get; set; }

    public DateTime LastSync { get; set; }
    public DateTime LastSyncServer { get; set; }
    public DateTime LastTipShown { get; set; }

    public int CurrentSportId { get; set; }
    public int FavChannelOn { get; set; }
    public int FavCompetitionOn { get; set; }
    public int FavTeamOn { get; set; }
    public int FavSportOn { get; set; }

    /// <summary>
    /// Hours from GMT, or -99 for the device's time zone.
    /// </summary>
    public int Timezone { get; set; }
    public int AlertTimeBefore { get; set; }
    public int GameCoreDisplayType { get; set; }
    public int CoreSizeMode { get; set; }
    public bool RemoveNonTvGames { get; set; }

    /// <summary>
    /// Hours after kick-off that a game leaves the list; -1 keeps it.
    /// </summary>
    public int RemoveBefore { get; set; } = -1;
    public bool ShownAdsConsent { get; set; }

    public bool Sbs { get; set; }
    public DateTime SDate { get; set; }
    public DateTime SExpiryDate { get; set; }
    public DateTime SLastCheckDate { get; set; }
    public DateTime SNeedsAckDate { get; set; }
    public bool SIsAcknowledged { get; set; }
    public string STransactionId { get; set; }
    public int SPaymentState { get; set; }
    public string SReceipt64 { get; set; }

    public DateTime StatLastReviewAskedFor { get; set; }
    public DateTime StatLastSubsAskedFor { get; set; }
    public int StatAppRefreshed { get; set; }
    public int StatGamesViewed { get; set; }
    public int StatCalendarAdded { get; set; }
    public int YourWatchingAdded { get; set; }

    public string SubscribeError { get; set; }
    public string SubscribeSyncError { get; set; }
    public string SyncConnectError { get; set; }
    public string LastReceiptResult { get; set; }
    public string LastExpireIntent { get; set; }
    public DateTime LastExpireDate { get; set; }
    public int LastAutoRenewStatus { get; set; }
}
