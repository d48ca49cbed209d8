/*
 * Reads sport rows through the shared base manager and maps fixed sport IDs to display names and
 * icon asset names. Status 1 marks a sport as listed, and every query here keeps only those rows.
 * The favourite queries add the Favourite flag on top of that. GetSportData needs no database
 * access: it is a pure lookup from an ID to a SportCachedData bundle.
 */
using LANBELIO.MAUI.Platform.Core.Database;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Interfaces;
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.Managers;

public class SportManager : BaseManager<Sport>
{
	public SportManager(ICoreDatabaseService database) : base(database)
	{
	}

	/// <summary>
	/// Filters with a predicate passed to GetItemsAsync and applies no sorting of its own.
	/// </summary>
	public Task<List<Sport>> GetSports()
	{
		return GetItemsAsync(x => x.Status == 1);
	}

	/// <summary>
	/// With favouritesOnly false this returns every listed sport. In both cases the result is
	/// sorted by Name, which GetSports does not do.
	/// </summary>
	public async Task<List<Sport>> GetFavouriteSports(bool favouritesOnly)
	{
		var sports = await GetSports();

		IEnumerable<Sport> sportsToReturn;

		if (favouritesOnly)
		{
			sportsToReturn = sports.Where(t => t.Favourite && t.Status == 1);
		}
		else
		{
			sportsToReturn = sports.Where(t => t.Status == 1);
		}

		return sportsToReturn.OrderBy(t => t.Name).ToList();
	}

	public async Task<bool> IsSportAFavourite(int sportId)
	{
		// Reads the stored row by primary key and returns only its Favourite flag.
		var sport = await Get(sportId);
		return sport.Favourite;
	}

	/// <summary>
	/// Uses the same filter as GetSportsFavouriteId, so the count matches the length of that list.
	/// </summary>
	public Task<int> GetSportsFavouriteCount()
	{
		return CountAsync(t => t.Favourite && t.Status == 1);
	}


	public async Task<List<int>> GetSportsFavouriteId()
	{
		var sports = await GetItemsAsync(t => t.Favourite && t.Status == 1);

		var sportIds = sports.Select(x => x.ID).ToList();
		return sportIds;
	}

	/// <summary>
	/// Only IDs 0 to 37 are known. Any other ID, including a negative one, returns null, so callers
	/// must check the result.
	/// </summary>
	public SportCachedData GetSportData(int sportId)
	{
		var sportName = "";
		// The bare prefix acts as a marker: any case that leaves it unchanged gets an asset name
		// built from sportName further down.
		var vertPath = "game_core_listing_sporticon_";
		var horizPath = "game_core_listing_sporticon_";

		switch (sportId)
		{
			// ID 0 stands for all sports and uses a separate asset outside the sporticon naming
			// scheme.
			case 0:
				sportName = "All";
				vertPath = "satelliteiconschosenimgall";
				horizPath = "satelliteiconschosenimgall";
				break;
			case 1:
				sportName = "Football";
				break;
			case 2:
				sportName = "Rugby League";
				vertPath = "game_core_listing_sporticon_rugbyl_2x";
				horizPath = "game_core_listing_sporticon_rugbyl_2x";
				break;
			case 3:
				sportName = "Rugby Union";
				vertPath = "game_core_listing_sporticon_rugbyu_2x";
				horizPath = "game_core_listing_sporticon_rugbyu_2x";
				break;
			case 4:
				sportName = "Cricket";
				break;
			case 5:
				sportName = "American Football";
				break;
			case 6:
				sportName = "Athletics";
				break;
			case 7:
				sportName = "Badminton";
				break;
			case 8:
				sportName = "Baseball";
				break;
			case 9:
				sportName = "Boxing";
				break;
			case 10:
				sportName = "Cycling";
				break;
			case 11:
				sportName = "Darts";
				break;
			case 12:
				sportName = "Hockey";
				break;
			case 13:
				sportName = "Golf";
				break;
			case 14:
				sportName = "Formula One";
				vertPath = "game_core_listing_sporticon_f1";
				horizPath = "game_core_listing_sporticon_f1";
				break;
			case 15:
				sportName = "MotoGP";
				break;
			case 16:
				sportName = "Snooker";
				break;
			case 17:
				sportName = "Tennis";
				break;
			case 18:
				sportName = "GAA";
				break;
			case 19:
				sportName = "Ice Hockey";
				vertPath = "game_core_listing_sporticon_icehockey_2x";
				horizPath = "game_core_listing_sporticon_icehockey_2x";
				break;
			case 20:
				sportName = "Motorsport";
				break;
			case 21:
				sportName = "Aussie Rules";
				break;
			case 22:
				sportName = "Netball";
				break;
			case 23:
				sportName = "Basketball";
				break;
			case 24:
				sportName = "Speedway";
				break;
			case 25:
				sportName = "Horse Racing";
				break;
			case 26:
				sportName = "Pool";
				break;
			case 27:
				sportName = "Bowls";
				break;
			case 28:
				sportName = "Swimming";
				break;
			case 29:
				sportName = "Table Tennis";
				break;
			case 30:
				sportName = "Squash";
				break;
			case 31:
				sportName = "Weight Lifting";
				break;
			case 32:
				sportName = "Gymnastics";
				break;
			case 33:
				sportName = "Winter Sports";
				vertPath = "game_core_listing_sporticon_wintersports_2x";
				horizPath = "game_core_listing_sporticon_wintersports_2x";
				break;
			case 34:
				sportName = "UFC";
				break;
			case 35:
				sportName = "WWE Wrestling";
				vertPath = "game_core_listing_sporticon_wwe_2x";
				horizPath = "game_core_listing_sporticon_wwe_2x";
				break;
			case 36:
				sportName = "Olympic Games 2024";
				horizPath = "game_core_listing_sporticon_gymnastics_2x";
				vertPath = "game_core_listing_sporticon_gymnastics_2x";
				break;
			case 37:
				sportName = "eSports";
				break;
			default:
				return null;
		}

		// reformat from old busted assets to new assets if required
		if (vertPath == "game_core_listing_sporticon_") vertPath = $"{vertPath}{sportName.ToLower().Replace(" ", "")}_2x";
		if (horizPath == "game_core_listing_sporticon_") horizPath = $"{horizPath}{sportName.ToLower().Replace(" ", "")}_2x";

		var sportData = new SportCachedData()
		{
			ListingVertPath = vertPath,
			ListingHorizPath = horizPath,
			SportName = sportName
		};
		return sportData;
	}

	/// <summary>
	/// Result of GetSportData. The vertical and horizontal paths are equal for every known ID, and
	/// SportName can only be set from inside this assembly.
	/// </summary>
	public class SportCachedData
	{
		public string SportName { get; internal set; }
		public string ListingVertPath { get; set; }
		public string ListingHorizPath { get; set; }
	}
}
