/*
 * Holds the game passed in on navigation for a live page, titled "Live". Init logs the load, and
 * the Game setter raises a change notification only when a different object is assigned. The
 * channel manager is injected through the constructor and stored.
 */
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Net;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Shared;
using LANBELIO.MAUI.Platform.Core.SubViewModels;
using FreshMvvm;

namespace LANBELIO.MAUI.Platform.Core.ViewModels
{
    public class GameLiveViewModel : BaseViewModel
    {
        ChannelManager _channelManager;

        private GameCoreSubViewModel _game;
        public GameCoreSubViewModel Game
        {
            get => _game;
            set
            {
                if (Equals(_game, value))
                {
                    return;
                }

                _game = value;
                RaisePropertyChanged();
            }
        }

        public GameLiveViewModel(
            ChannelManager channelManager
            )
        {
            Title = "Live";
            _channelManager = channelManager;
        }

        public override void Init(object initData)
        {
            DD.DL("Init");
            base.Init(initData);
            
            // initData must be a GameCoreSubViewModel; any other type throws on this cast, and
            // null fails on the next line.
            Game = (GameCoreSubViewModel)initData;

            DD.DL("Loading Game " + Game.HomeTeamName);
		}
	}
}
