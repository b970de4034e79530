/*
 * Carries play-time analytics over from a legacy game save older than 1.3.0; otherwise the loaded
 * model is returned unchanged.
 */
using Lormero;

public class AnalyticsMigration
{
	public static AnalyticsModel Migrate(Obsolete.GameInfo obsoleteGame, AnalyticsModel analytics)
	{
		analytics = Version_1_2_0_to_1_3_0(obsoleteGame, analytics);
		return analytics;
	}

	private static AnalyticsModel Version_1_2_0_to_1_3_0(Obsolete.GameInfo obsoleteGame, AnalyticsModel analytics)
	{
		if (obsoleteGame == null || obsoleteGame.ApplicationVersion >= new SemanticVersion("1.3.0")) return analytics;

		var savedAnalytics = obsoleteGame.Analytics;

		// Replaces the loaded model rather than merging into it, so only these four values survive
		// the migration.
		var model = new AnalyticsModel
		{
			FirstPlayTimeUtcBinary = savedAnalytics.FirstPlayTimeUtcBinary,
			TotalTimePlayed = savedAnalytics.TotalTimePlayed,
			SessionTimePlayed = savedAnalytics.SessionTimePlayed,
			TimesRequestedReview = savedAnalytics.TimesRequestedReview
		};

		return model;
	}
}
