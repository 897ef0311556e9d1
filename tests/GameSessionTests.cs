/*
 * Each test builds the scene through the SceneTest base, drives it with text commands passed to
 * Run, and then reads back shared singletons. Those singletons are the game state, the current
 * music clip's name, the camera's culling mask, the puppy's animator state and the recorded event
 * strings. The session test chains four start and quit cycles, so its event totals depend on every
 * earlier Run in the same method.
 */
using System;
using UnityEngine;
using Xunit;

public class GameSessionTests : SceneTest
{
	/// <summary>
	/// Counts only events whose whole string equals ev, so an event with extra arguments would not
	/// be counted.
	/// </summary>
	static int Count(string ev) { return StrawberryOmniataManager.Instance.events.FindAll(e => e == ev).Count; }

	static StrawberryGame.GameState State { get { return StrawberryGame.Instance.GetState(); } }

	/// <summary>
	/// Yields null when no clip is assigned, so an assertion on it fails on the value instead of
	/// throwing NullReferenceException.
	/// </summary>
	static string Music { get { AudioClip clip = SoundsManager.Instance.musicClip; return null == clip ? null : clip.name; } }

	[Fact]
	public void ASessionWithItsStartSceneIsSavedAndQuit()
	{
		Camera cam = Find<Camera>("Camera");
		Animator puppy = Find<Animator>("Puppy");
		StrawberryPersistentData.Instance.SetTotalCoins(100);
		// Three plain start and quit cycles come before the asserted session, so together with the
		// fourth start below both event totals are expected to reach 4.
		for (int i = 0; i < 3; i++)
		{
			Run("send Game StartGame false", "send Game QuitGame");
		}
		// Two disables in a row leave the mask at 0, and the next StartGame with true is expected
		// to set it back to -1, which has every layer bit set.
		Run("send Game DisableCamera", "send Game DisableCamera");
		Assert.Equal(0, cam.cullingMask);
		// the fourth session with coins enough: the boost prompt is picked
		Run("send Game StartGame true");
		Assert.Equal(-1, cam.cullingMask);
		Assert.Equal("StartScene1", puppy.GetCurrentStateName());
		Assert.Equal(StrawberryBonus.Type.WateringCan, StrawberryBoostsManager.Instance.boostToShowAfterReward.GetBoost().type);

		// After the in-game music is stopped, SaveMe is expected to drop the puppy behind the
		// start (z below -1) while the game stays Running with ingame_music playing again, and one
		// second later the puppy is back ahead and running.
		Run("wait 3", "send Game StopIngameMusic");
		Assert.True(puppy.transform.position.z > 0);
		Run("send Game SaveMe");
		Assert.True(puppy.transform.position.z < -1);
		Assert.Equal(StrawberryGame.GameState.Running, State);
		Assert.Equal("ingame_music", Music);
		Run("wait 1");
		Assert.True(puppy.transform.position.z > 0);
		Assert.Equal("Running", puppy.GetCurrentStateName());

		Run("send Game QuitGame");
		Assert.Equal(4, Count("start_game"));
		Assert.Equal(4, Count("quit_game"));
		// The base sets Host.ThrowExceptions, so the InvalidOperationException expected from
		// SaveMe after the quit reaches the test.
		Assert.Throws<InvalidOperationException>(() => Run("send Game SaveMe"));
	}

	[Fact]
	public void StartWaitsForThePuppysSkinSwitch()
	{
		StrawberryPuppy puppy = Find<StrawberryPuppy>("Puppy");
		// Enable is started but not stepped, so the first StartGame lands while the skin switch is
		// pending and is expected to leave the game Offgame and record no event. Only the second
		// start is counted, which is why the total is 1.
		puppy.StartCoroutine(puppy.Enable("puppy_blue"));
		Run("send Game StartGame false");
		Assert.Equal(StrawberryGame.GameState.Offgame, State);
		Run("send Game StartGame false");
		Assert.Equal(StrawberryGame.GameState.Running, State);
		Assert.Equal("puppy_blue", puppy.GetComponentInChildren<StrawberryShopItem>().id);
		Assert.Equal(1, Count("start_game"));
	}

	[Fact]
	public void PauseInGameShowsThePausePopupOnce()
	{
		// ResumedCount is static, so it is read first and checked relative to this value.
		int resumed = AndroidInAppPurchase.ResumedCount;
		Run("pause");
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		Run("resume");
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(resumed + 1, AndroidInAppPurchase.ResumedCount);
		// not in game, then another popup in front, then a resume: no pause popup
		Run("send UIRoot GoToPage IngamePage", "send UIRoot ShowNotEnoughCoinsPopup", "pause", "send UIRoot PopPopup", "resume");
		Assert.Null(GameObject.Find("UIRoot/PausePopup"));

		// With IngamePage shown and no popup in front, a pause is expected to bring PausePopup to
		// the front.
		Run("pause");
		GameObject popup = GameObject.Find("UIRoot/PausePopup");
		Assert.Same(popup, UIManager.Instance.FrontPopup.gameObject);
		// The popup is hidden by hand, then resume and pause are expected to show it again while
		// its event stays counted once.
		popup.SetActive(false);
		Run("resume", "pause");
		Assert.True(popup.activeSelf);
		Assert.Equal(1, Count("ui_popup pause"));

		// Coins are set just before the pause, and Start rebuilds the scene over the same
		// preferences file, so the pause is expected to have saved them.
		StrawberryPersistentData.Instance.SetTotalCoins(7);
		Run("pause");
		Start();
		Assert.Equal(7, StrawberryPersistentData.Instance.GetTotalCoins());
	}

	[Fact]
	public void KeyRTogglesSlowMotion()
	{
		// A second of waiting with slow motion on is expected to add only 0.09 to 0.12 to
		// TimeManager.time. After toggling it off, another second brings the total gain to 1.08 to
		// 1.15.
		float time = TimeManager.time;
		Run("key R", "wait 1");
		Assert.InRange(TimeManager.time - time, 0.09f, 0.12f);
		Run("key R", "wait 1");
		Assert.InRange(TimeManager.time - time, 1.08f, 1.15f);
	}
}
