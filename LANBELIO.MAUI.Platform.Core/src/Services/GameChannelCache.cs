using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.SubViewModels;

namespace LANBELIO.MAUI.Platform.Core.Services;

/// <summary>
/// Each stored game's channels, built once from the Game and Channel tables so rows need no
/// query of their own.
/// </summary>
public class GameChannelCache
{
    private readonly GameManager _gameManager;
    private readonly ChannelManager _channelManager;
    private Dictionary<int, List<ChannelSubViewModel>> _gameChannels = new();

    /// <summary>
    /// Null until the first rebuild.
    /// </summary>
    public DateTime? LastUpdated { get; private set; }

    public GameChannelCache(GameManager gameManager, ChannelManager channelManager)
    {
        _gameManager = gameManager;
        _channelManager = channelManager;
    }

    /// <summary>
    /// Channel ids of a game that name no stored channel are skipped.
    /// </summary>
    public async Task RebuildGameChannelCache()
    {
        var channels = (await _channelManager.GetItemsAsync()).ToDictionary(c => c.ID);
        var games = await _gameManager.GetItemsAsync();
        var gameChannels = new Dictionary<int, List<ChannelSubViewModel>>();
        foreach (var game in games)
        {
            var ids = string.IsNullOrEmpty(game.ChannelIdCSV) ? Array.Empty<int>() : game.GetChannels();
            gameChannels[game.ID] = ids.Where(channels.ContainsKey).Select(id => new ChannelSubViewModel(channels[id])).ToList();
        }

        _gameChannels = gameChannels;
        LastUpdated = DateTime.UtcNow;
    }

    /// <summary>
    /// Empty for a game the cache does not hold.
    /// </summary>
    public Task<List<ChannelSubViewModel>> GetGameChannel(int gameId)
    {
        return Task.FromResult(_gameChannels.TryGetValue(gameId, out var channels) ? channels : new List<ChannelSubViewModel>());
    }
}
