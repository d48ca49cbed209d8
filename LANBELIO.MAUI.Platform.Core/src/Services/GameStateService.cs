/*
 * Remembers the last updated game with a changed flag. SetGameUpdated and ResetGameState set or
 * clear both together, and a later update replaces the earlier game.
 */
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

namespace LANBELIO.MAUI.Platform.Core.Services;

public class GameStateService
{
    private Game _updatedGame;

    public bool HasGameStateChanged { get; private set; }

    public void ResetGameState()
    {
        _updatedGame = null;
        HasGameStateChanged = false;
    }

    public void SetGameUpdated(Game game)
    {
        _updatedGame = game;
        HasGameStateChanged = true;
    }

    public Game GetUpdatedGame() => _updatedGame;
}
