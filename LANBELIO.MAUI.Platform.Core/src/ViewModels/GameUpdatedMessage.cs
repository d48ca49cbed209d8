using CommunityToolkit.Mvvm.Messaging.Messages;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

namespace LANBELIO.MAUI.Platform.Core.ViewModels;

/// <inheritdoc />
public class GameUpdatedMessage : ValueChangedMessage<Game>
{
    /// <inheritdoc />
    public GameUpdatedMessage(Game game) : base(game)
    {
    }
}
