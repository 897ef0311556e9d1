/*
 * Drives the first boost through its upgrades and the after-reward upgrade prompt, and reads the
 * encrypted preferences that persist them. Play sessions are simulated as a start followed by a
 * quit through Run. The prompt's validity depends on a session counter stored under "swbo", the
 * coin total, the tutorial flag and whether it has been shown.
 */
using UnityEngine;
using Xunit;

public class BoostsTests : SceneTest
{
	static StrawberryBoostsManager.BoostData Boost { get { return StrawberryBoostsManager.Instance.boosts[0]; } }

	/// <summary>
	/// A missing key reads as 0 because of the default passed here.
	/// </summary>
	static int Pref(string key) { return EncryptedPlayerPrefs.GetInt(key, 0); }

	/// <summary>
	/// One session is a StartGame with false followed by QuitGame, and each one updates the "swbo"
	/// counter.
	/// </summary>
	static void Sessions(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Run("send Game StartGame false", "send Game QuitGame");
		}
	}

	[Fact]
	public void UpgradesToTheMaximumAndComeBackAfterARestart()
	{
		Assert.Equal(1, Boost.GetLevel());
		Assert.Equal(1, StrawberryBoostsManager.Instance.GetBoostValue(StrawberryBonus.Type.WateringCan));
		// Worked case: four upgrades from 1900 coins leave 50, so together they cost 1850, and
		// only the fourth one, which reaches level 5, sets the achievement preference.
		int coins = 1900;
		for (int i = 0; i < 3; i++)
		{
			Boost.Upgrade(ref coins);
		}
		Assert.Equal(0, Pref("achievement_0_1"));
		Boost.Upgrade(ref coins);
		Assert.Equal(50, coins);
		Assert.Equal(1, Pref("achievement_0_1"));
		Assert.False(Boost.IsUpgradable());

		Run("pause");
		// Pausing and then starting again checks that the level comes back from the saved
		// preference: "boost_1" holds 4 while GetLevel reports 5.
		Start();
		Assert.Equal(4, Pref("boost_1"));
		Assert.Equal(5, Boost.GetLevel());
		Assert.Equal(5, StrawberryBoostsManager.Instance.GetBoostValue(StrawberryBonus.Type.WateringCan));
		// A maxed boost is never prompted.
		StrawberryPersistentData.Instance.SetTotalCoins(9999);
		EncryptedPlayerPrefs.SetInt("swbo", 3);
		Sessions(1);
		Assert.Null(StrawberryBoostsManager.Instance.boostToShowAfterReward.GetBoost());
	}

	[Fact]
	public void ThePromptFollowsInactivityAndShowRules()
	{
		// The ref local reads the manager's field itself, so every later assertion sees its
		// current contents.
		ref StrawberryBoostsManager.BoostAfterReward prompt = ref StrawberryBoostsManager.Instance.boostToShowAfterReward;
		StrawberryPersistentData coins = StrawberryPersistentData.Instance;
		coins.SetTotalCoins(100);
		// Three sessions only raise the counter to 3; the prompt first appears on the fourth.
		Sessions(3);
		Assert.Equal(3, Pref("swbo"));
		Assert.Null(prompt.GetBoost());

		Sessions(1);
		Assert.Same(Boost, prompt.GetBoost());
		Assert.Contains(prompt.GetTitle(), new[] { "Well done!", "Great run!", "Berry good!", "Sweet!" });
		Assert.Equal("You have enough coins to upgrade a boost!", prompt.GetDescription());
		// 99 coins keep the prompt valid but not buyable, and 100, the first upgrade price, makes
		// it buyable.
		coins.SetTotalCoins(99);
		Assert.True(prompt.IsValid());
		Assert.False(prompt.IsValidAndBuyable());
		coins.SetTotalCoins(100);
		Assert.True(prompt.IsValidAndBuyable());
		Assert.False(prompt.HasBeenShown());
		prompt.OnShow();
		Assert.True(prompt.HasBeenShown());
		Assert.False(prompt.IsValid());

		// The same boost again counts one more session; shown again after more than sessionsInBetween.
		Sessions(1);
		Assert.False(prompt.HasBeenShown());
		Assert.False(prompt.IsValid());
		Sessions(1);
		Assert.True(prompt.IsValid());
		prompt.OnShow();
		// Not past maxCount.
		Sessions(2);
		Assert.Same(Boost, prompt.GetBoost());
		Assert.False(prompt.IsValid());

		// With the cook lab tutorial active, a session shows no prompt.
		StrawberryTutorialManager.Instance.cooklabTutorialActive = true;
		Sessions(1);
		Assert.Null(prompt.GetBoost());
		Assert.Equal(8, Pref("swbo"));
		StrawberryTutorialManager.Instance.cooklabTutorialActive = false;
		coins.SetTotalCoins(99);
		Sessions(1);
		Assert.Null(prompt.GetBoost());

		// Entering the boosts category sets the session counter back to 0, so one more session
		// with 100 coins still shows no prompt.
		Run("send Game OnEnterBoostsCategory");
		Assert.Equal(0, Pref("swbo"));
		coins.SetTotalCoins(100);
		Sessions(1);
		Assert.Null(prompt.GetBoost());
	}
}
