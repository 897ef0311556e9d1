/*
 * Keeps the upgrade level of each boost, stored in encrypted prefs, and picks one affordable boost
 * to suggest after a reward. Awake loads each BoostData's table data and saved level, and levels
 * are saved again on every upgrade, on pause and on quit. OnStartGame counts the sessions since
 * the boosts category was last entered, which OnEnterBoostsCategory resets to zero. Once that
 * count passes the inactivity threshold, it loads boostToShowAfterReward with the first upgradable
 * boost the player can afford. The BoostAfterReward struct then limits how often that prompt may
 * be shown.
 */
using SBS.Core;
using UnityEngine;
using StrawberryShortcake;

[AddComponentMenu("Strawberry Shortcake/Managers/StrawberryBoostsManager")]
public class StrawberryBoostsManager : Manager<StrawberryBoostsManager>
{
    [System.Serializable]
	public class BoostData
	{
		public StrawberryBonus.Type type;

		protected StrawberryDataLoader.Boost data;
		/// <summary>
		/// Zero-based index into both data.values and data.upgradePrices; GetLevel reports it
		/// one-based.
		/// </summary>
		protected int level;

		public string GetName()
		{
			return StrawberryDataLoader.Instance.GetLocaleString(data.name);
		}

		public string GetDescription()
		{
			return StrawberryDataLoader.Instance.GetLocaleString(data.desc);
		}

		public int GetLevel()
		{
			return level + 1;
		}

		public int GetCurrentPrice()
		{
			Asserts.Assert(IsUpgradable());
			// upgradePrices holds one price per possible upgrade: with 3 prices, levels 0 to 2 can
			// upgrade and level 3 is the maximum.
			return data.upgradePrices[level];
		}
		
		public float GetCurrentValue()
		{
			Asserts.Assert(level < data.values.Length);
			return data.values[level];
		}

		public bool IsUpgradable()
		{
			return level < data.upgradePrices.Length;
		}

		public void Upgrade(ref int currency)
		{
			Asserts.Assert(IsUpgradable());

			// The caller's currency is reduced through the ref parameter; no check is made here
			// that it covers the price.
			currency -= GetCurrentPrice();
			level++;

			Save();

			// Fires only on the upgrade that consumes the last price, which is when the boost
			// reaches its maximum level.
			if (level == data.upgradePrices.Length)
			{
				StrawberryAchievements.Instance.TrackEvent(StrawberryAchievements.Event.MaxOutBoost, (int)type);
			}
		}

		public void Load()
		{
			data = StrawberryDataLoader.Instance.GetBoost(type);

			// The key is built from the enum's integer value, so type 3 reads "boost_3". A missing
			// key starts the boost at level 0.
			level = EncryptedPlayerPrefs.GetInt("boost_" + (int)type, 0);
			Asserts.Assert(level < data.values.Length);
		}
		
		public void Save()
		{
            EncryptedPlayerPrefs.SetInt("boost_" + (int)type, level);
		}
	}

	/// <summary>
	/// Hides the base Instance so callers get the typed manager.
	/// </summary>
	public static new StrawberryBoostsManager Instance { get { return Manager<StrawberryBoostsManager>.Get(); } }

	public BoostData[] boosts;
	protected const string kSessionsWithoutBoostsKey = "swbo";

	/// <summary>
	/// counter counts consecutive session starts that picked the same boost, shownCounter counts
	/// how often the prompt was shown, and lastShownCounter records counter at the last show.
	/// </summary>
	public struct BoostAfterReward
	{
		private BoostData boost;
		private string title;
		private string description;
		private int counter;
		private int shownCounter;
		private int lastShownCounter;

		internal void Reset()
		{
			boost = null;
			title = null;
			description = null;
			counter = 0;
			shownCounter = 0;
			lastShownCounter = 0;
		}

		internal void Reset(BoostData _boost, string _description)
		{
			// Picking the same boost type again keeps its history and advances counter. A
			// different type restarts counting from 1 and clears the show history.
			if (boost != null && _boost.type == boost.type)
			{
				++counter;
			}
			else
			{
				counter = 1;
				shownCounter = 0;
				lastShownCounter = 0;
			}

			boost = _boost;
			// Random.Range with int bounds excludes the upper one, so the title key ends in 1 to
			// 4.
			title = StrawberryDataLoader.Instance.GetLocaleString("popup_cookenforcing_congratulation" + UnityEngine.Random.Range(1, 5));
			description = _description;
		}
		
		public BoostData GetBoost()
		{
			return boost;
		}

		public string GetTitle()
		{
			return title;
		}

		public string GetDescription()
		{
			return description;
		}

		public bool IsValid()
		{
			StrawberryDataLoader dataLoader = StrawberryDataLoader.Instance;
            // Example with maxCount 3 and sessionsInBetween 2: a show at counter 1 sets
            // lastShownCounter to 1. The prompt is valid again only once counter - 1 > 2, which is
            // at counter 4, and at most three shows happen in total.
            return (null != boost
				&& shownCounter < dataLoader.boostEnforcingData.maxCount
				&& (lastShownCounter == 0 || counter - lastShownCounter > dataLoader.boostEnforcingData.sessionsInBetween)
				);
		}

		public bool IsValidAndBuyable()
		{
			return IsValid()
				&& (boost.GetCurrentPrice() <= StrawberryPersistentData.Instance.GetTotalCoins());
		}

		public void OnShow()
		{
			shownCounter++;
			lastShownCounter = counter;
		}
		public bool HasBeenShown()
		{
			// Stays true until counter advances past the value recorded by OnShow.
			return lastShownCounter == counter;
		}
	}
	[System.NonSerialized]
	public BoostAfterReward boostToShowAfterReward;

	public float GetBoostValue(StrawberryBonus.Type type)
	{
		foreach (BoostData boost in boosts)
		{
			if (boost.type == type)
			{
				return boost.GetCurrentValue();
			}
		}

		// An unknown type fails the assert and yields 0.
		Asserts.Assert(false);
		return 0.0f;
	}

	public void OnEnterBoostsCategory()
	{
		EncryptedPlayerPrefs.SetInt(kSessionsWithoutBoostsKey, 0);
	}


	private void Awake()
	{
		base.Awake();

		foreach (BoostData data in boosts)
		{
			data.Load();
		}
	}
	
	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			foreach (BoostData data in boosts)
			{
                data.Save();
			}
		}
	}

	private void OnApplicationQuit()
	{
		foreach (BoostData data in boosts)
		{
            data.Save();
		}
	}

	private void OnStartGame()
	{
		// While the cooklab tutorial runs, no prompt is prepared and the session count is left
		// untouched.
		if (Manager<StrawberryTutorialManager>.Get().cooklabTutorialActive)
		{
			boostToShowAfterReward.Reset();
			return;
		}

		int sessionsCount = 1 + EncryptedPlayerPrefs.GetInt(kSessionsWithoutBoostsKey, 0);
		EncryptedPlayerPrefs.SetInt(kSessionsWithoutBoostsKey, sessionsCount);

		StrawberryDataLoader dataLoader = StrawberryDataLoader.Instance;
		bool found = false;
		// Example: with sessionsForInactivity 3, prompts start on the fourth game start since the
		// boosts category was last entered.
		if (sessionsCount > dataLoader.boostEnforcingData.sessionsForInactivity)
		{
			int currentPlayerCurrency = StrawberryPersistentData.Instance.GetTotalCoins();
			foreach (BoostData boost in boosts)
			{
				// The first affordable boost in the array is prompted, so the same boost keeps its
				// counters from session to session.
				if (boost.IsUpgradable() && boost.GetCurrentPrice() <= currentPlayerCurrency)
				{
					boostToShowAfterReward.Reset(boost, StrawberryDataLoader.Instance.GetLocaleString("popup_boostenforcing_generic"));
					found = true;
					break;
				}
			}
		}

		if (!found)
		{
			boostToShowAfterReward.Reset();
		}

		Debug.Log("### boostToShowAfterReward: " + (boostToShowAfterReward.GetBoost() == null ? string.Empty : boostToShowAfterReward.GetBoost().type.ToString()));
	}
}
