/*
 * Keeps the injected DataManager in a field and exposes nothing else.
 */
namespace LANBELIO.MAUI.Platform.Core.Managers;

public class StatsApiManager
{
	private readonly DataManager dataManager;

	public StatsApiManager(DataManager dataManager)
	{
		this.dataManager = dataManager;
		
	}
	
}
