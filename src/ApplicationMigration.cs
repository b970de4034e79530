/// <summary>
/// Parses the loaded application Version, then, for saves older than 1.3.2 whose player has
/// launched any rocket, makes the first hangar current and adds mission 0 to the used missions.
/// </summary>
public class ApplicationMigration
{
	public static ApplicationModel Migrate(ApplicationModel application)
	{
		application.Version = application.Version.Parse();

		application = Version_1_3_0_to_1_3_2(application);

		return application;
	}

	private static ApplicationModel Version_1_3_0_to_1_3_2(ApplicationModel application)
	{
		if (application.Version >= new SemanticVersion("1.3.2")) return application;

		if(application.TotalRocketsLaunched > 0)
		{
			application.CurrentHangar = HangarIdentification.FirstHangar;
			application.UsedMissions.Add(0);
		}

		return application;
	}
}
