/*
 * The tests check how the puppy follows the player: its offsets while running, its animator speed
 * when the player goes faster, its jump, freezing under pause, stopping after an obstacle hit,
 * being held during the start scene, and switching skins. The constructor runs after the base
 * constructor has built the scene, so each test finds a fresh Puppy and Player.
 */
using UnityEngine;
using Xunit;

public class PuppyTests : SceneTest
{
	readonly StrawberryPuppy dog;
	readonly Transform player;

	public PuppyTests()
	{
		dog = Find<StrawberryPuppy>("Puppy");
		player = GameObject.Find("Player").transform;
	}

	Vector3 At { get { return dog.transform.position; } }

	string State { get { return dog.animator.GetCurrentStateName(); } }

	StrawberryShopItem Skin { get { return dog.GetComponentInChildren<StrawberryShopItem>(); } }

	[Fact]
	public void ThePuppyFollowsTheRunningPlayerAndLands()
	{
		Run("send Game StartGame false");
		// The puppy is lifted one unit, and within two seconds it is expected back below 0.25 with
		// its shadow on the ground, at x 1.2 and 1.3 to 1.7 behind the player.
		dog.transform.position += Vector3.up;
		Run("wait 2");
		Assert.Equal("Running", State);
		Assert.InRange(At.y, 0, 0.25f);
		Assert.InRange(dog.shadow.position.y, 0, 0.01f);
		Assert.Equal(1.2f, At.x, 2);
		Assert.InRange(player.position.z - At.z, 1.3f, 1.7f);
		// at double speed it keeps up, its steps half as fast again
		player.GetComponent<StrawberryPlayer>().speedFactor = 2;
		Run("wait 1");
		Assert.InRange(player.position.z - At.z, 1.3f, 1.7f);
		// At speedFactor 2 the animator speed is expected to be 1.5, not 2.
		Assert.Equal(1.5f, dog.animator.speed);
		// Root motion of the run is not carried into the jump's first step.
		dog.animator.SetMotion("Running", Vector3.up);
		Run("wait 1", "send Puppy OnPlayerJump", "wait 0.1");
		Assert.Equal("Jumping", State);
		Assert.InRange(At.y, 0, 0.25f);
	}

	[Fact]
	public void PauseFreezesThePuppyAndAnObstacleHitStopsItsFollowing()
	{
		Run("send Game StartGame false", "wait 1");
		TimeSource time = TimeManager.Instance.MasterSource;
		// With the master time source paused, a second of waiting is expected to leave the
		// position unchanged.
		time.IsPaused = true;
		Vector3 at = At;
		Run("wait 1");
		Assert.Equal(at, At);
		time.IsPaused = false;
		// After an obstacle hit, the puppy's z is expected to stay at its frozen value to two
		// decimals while the player moves more than 8 ahead in one second.
		Run("send Puppy OnPlayerObstacleHit", "wait 1");
		Assert.Equal(at.z, At.z, 2);
		Assert.True(player.position.z > at.z + 8);
	}

	[Fact]
	public void TheStartSceneHoldsThePuppyUntilItsTriggerHasRun()
	{
		StrawberryShopItem skin = Skin;
		// At 1.25 s the puppy is expected to be held at (1.2, 0, -1.5) in StartScene1 with no
		// doubling due (float.MaxValue). By 1.7 s it is running ahead.
		Run("send Game StartGame true", "wait 1.25");
		Assert.Equal("StartScene1", State);
		Assert.Equal(new Vector3(1.2f, 0, -1.5f), At);
		Assert.True(skin.IsSetuppedForStartScene());
		Assert.Equal(float.MaxValue, dog.GetNextDoublingTime());
		Run("wait 0.45");
		Assert.Equal("Running", State);
		Assert.True(At.z > 0);
		dog.SendMessage("OnEndStartScene");
		Assert.False(skin.IsSetuppedForStartScene());
		// OnEndStartScene is expected to set the doubling time to the current time, and each
		// IncrementNextDoublingTime call adds puppyData.minDeltaTime.
		Assert.Equal(TimeManager.time, dog.GetNextDoublingTime());
		dog.IncrementNextDoublingTime();
		Assert.Equal(TimeManager.time + StrawberryDataLoader.Instance.puppyData.minDeltaTime, dog.GetNextDoublingTime());
	}

	[Fact]
	public void TheSkinSwitchesToAShopItemOrALevelAndIsRemoved()
	{
		StrawberryGame game = StrawberryGame.Instance;
		// Disable is expected to finish at once: GameObject.Find returns only active objects, so
		// the puppy is gone by name, and no skin is left even among inactive children.
		game.StartCoroutine(dog.Disable());
		Assert.Null(GameObject.Find("Puppy"));
		Assert.Empty(dog.GetComponentsInChildren<StrawberryShopItem>(true));
		// The switch is expected to stay pending until one Host.Step, after which the skin is a
		// clone tagged PuppySkin.
		game.StartCoroutine(dog.Enable("puppy_blue"));
		Assert.True(dog.IsSwitchingSkin());
		Host.Step();
		StrawberryShopItem blue = Skin;
		Assert.False(dog.IsSwitchingSkin());
		Assert.Equal("puppy_blue(Clone)", blue.name);
		Assert.Equal("PuppySkin", blue.tag);
		// Enabling the current id again is expected not to start a switch and to keep the same
		// instance. A different id is done within 0.05 s, named without (Clone) and placed at the
		// local origin.
		game.StartCoroutine(dog.Enable("puppy_blue"));
		Assert.False(dog.IsSwitchingSkin());
		Assert.Same(blue, Skin);
		game.StartCoroutine(dog.Enable("puppy_pink"));
		Run("wait 0.05");
		Assert.False(dog.IsSwitchingSkin());
		Assert.Equal("puppy_pink", Skin.name);
		Assert.Equal(Vector3.zero, Skin.transform.localPosition);
	}
}
