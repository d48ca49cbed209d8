/*
 * Defines game type identifiers with explicit values 1 and 3; casting 2 yields an unnamed value.
 */
using Syncfusion.Maui.ListView;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using FreshMvvm;
using LANBELIO.MAUI.Platform.Core.Interfaces;
using LANBELIO.MAUI.Platform.Core.Services;

namespace LANBELIO.MAUI.Platform.Core.ViewModels;

public enum GameTypeId {
    Team = 1,
    NoneTeam = 3
}
