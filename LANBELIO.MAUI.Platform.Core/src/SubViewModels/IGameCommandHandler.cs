/*
 * Declares asynchronous ad and subscribe handlers for a game sub-view-model, plus enums for row
 * kinds and date ranges.
 */
namespace LANBELIO.MAUI.Platform.Core.SubViewModels;

public interface IGameCommandHandler {
    Task OnViewAdCommand(GameCoreSubViewModel game);
    Task OnSubscribeCommand(GameCoreSubViewModel game);
}

public enum GameCoreRowType {
    Game,
    GameLocked,
    DateHeader
}

public enum DateSelectType {
    Day,
    Week,
    Month,
    All
}
