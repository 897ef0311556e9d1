/*
 * Plays a big butterfly through its appearance, the ride and its exit, and checks its renderer,
 * wing sound, animator state, position and tilt against the player over simulated waits. The music
 * volume is read from the sound manager to check that it is lowered during the ride and restored
 * afterwards. A second test sets the camera's butterfly curve distance and follows the global
 * shader curve values as they blend towards the butterfly values and back, also in slow motion.
 */
using UnityEngine;
using StrawberryShortcake;
using Xunit;

public class ButterflyCameraTests : SceneTest
{
	/// <summary>
	/// Volume of the first AudioSource on the sound manager, which is treated as the music track.
	/// </summary>
	static float Music { get { return SoundsManager.Instance.GetComponent<AudioSource>().volume; } }

	[Fact]
	public void TheButterflyShowsCarriesThePlayerAndFadesBackIntoItsPool()
	{
		Run("send Game StartGame false");
		// The butterfly is taken from the track, which gives the same object back once it has
		// returned to its pool.
		GameObject fly = StrawberryTrack.Instance.Instantiate(StrawberryObjects.BigButterfly).gameObject;
		Animator animator = fly.GetComponent<Animator>();
		AudioSource wings = fly.GetComponent<AudioSource>();
		Transform player = GameObject.Find("Player").transform;
		Assert.False(fly.GetComponentInChildren<Renderer>().enabled);
		Run("wait 0.3");
		Assert.True(fly.GetComponentInChildren<Renderer>().enabled);
		Assert.True(wings.isPlaying);
		Assert.False(player.GetComponent<StrawberryPlayer>().IsOnButterfly());
		Run("wait 1");
		Assert.True(player.GetComponent<StrawberryPlayer>().IsOnButterfly());
		// During the ride the music is lowered to 0.3, compared to two decimals.
		Assert.Equal(0.3f, Music, 2);
		Assert.Equal("Loop", animator.GetCurrentStateName());
		// While carrying the player, the butterfly sits at the player's x and z at a height of 2,
		// within 0.05.
		Assert.InRange(Vector3.Distance(new Vector3(player.position.x, 2, player.position.z), fly.transform.position), 0, 0.05f);
		// an evade to the right tilts it left for 0.4 s
		Run("send Track/BigButterfly(Clone) OnEvadeRight", "wait 0.2");
		// eulerAngles wraps negative angles, so 348 to 351 degrees is a tilt of about 9 to 12
		// degrees the other way.
		Assert.InRange(fly.transform.eulerAngles.z, 348, 351);
		Run("wait 0.2");
		Assert.Equal(0, fly.transform.eulerAngles.z);

		Run("send Track/BigButterfly(Clone) OnPlayerJumpsOffButterfly", "wait 0.5");
		Assert.Equal("End", animator.GetCurrentStateName());
		Assert.Equal(0.5f, wings.volume, 1);
		Assert.True(wings.isPlaying);
		Run("wait 0.6");
		Assert.False(wings.isPlaying);
		Assert.Equal(1, Music);
		Assert.False(fly.activeSelf);
		// taken again, it starts over hidden and sounds at full volume once shown
		Assert.Same(fly, StrawberryTrack.Instance.Instantiate(StrawberryObjects.BigButterfly).gameObject);
		Assert.Equal("Start", animator.GetCurrentStateName());
		Assert.False(fly.GetComponentInChildren<Renderer>().enabled);
		Run("wait 0.3");
		Assert.Equal(1, wings.volume);
	}

	[Fact]
	public void TheCameraBendsToTheButterflysCurveAndBack()
	{
		// the scene's butterfly distance equals the base one; another shows the blend
		Find<CameraCurvedEffect>("Camera").butterflyCurveDist = 50;
		// Worked blend: the offset goes from -15 to -30 and the distance from 100 to 50 over about
		// a second, so at half a second they are near -22.5 and 75.
		Assert.Equal(new Vector4(-15, -15, 0, 0), Shader.GetGlobalVector("_CurveOffset"));
		Assert.Equal(100, Shader.GetGlobalFloat("_CurveDist"));
		Run("send Camera OnButterflyStart", "wait 0.5");
		Assert.InRange(Shader.GetGlobalVector("_CurveOffset").x, -23.5f, -21.5f);
		Assert.InRange(Shader.GetGlobalFloat("_CurveDist"), 74, 76);
		Run("wait 1");
		Assert.Equal(new Vector4(-30, -30, 0, 0), Shader.GetGlobalVector("_CurveOffset"));
		Assert.Equal(50, Shader.GetGlobalFloat("_CurveDist"));
		// back in slow motion: a tenth of the way after a second
		Run("send Camera OnButterflyEnd", "key R", "wait 1");
		Assert.InRange(Shader.GetGlobalVector("_CurveOffset").x, -29, -28);
		Run("key R", "wait 1");
		Assert.Equal(new Vector4(-15, -15, 0, 0), Shader.GetGlobalVector("_CurveOffset"));
		Assert.Equal(100, Shader.GetGlobalFloat("_CurveDist"));
	}
}
