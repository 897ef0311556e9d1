/// <summary>
/// Counts the achievement events the game reports, by event and value, in the saved preferences.
/// </summary>
public class StrawberryAchievements
{
	public enum Event
	{
		MaxOutBoost
	}

	private static StrawberryAchievements instance = new StrawberryAchievements();

	public static StrawberryAchievements Instance { get { return instance; } }

	public void TrackEvent(Event ev, int value)
	{
		string key = "achievement_" + (int)ev + "_" + value;
		EncryptedPlayerPrefs.SetInt(key, EncryptedPlayerPrefs.GetInt(key, 0) + 1);
	}
}
