/*
 * A fresh scene is expected to be Offgame on CookCategoriesPage with offgame music. Starting a
 * game gives Running, in-game music and a puppy past z 0, and quitting restores the state, the
 * music and the puppy's spot at (1.2, 0, -1.5).
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void TheSceneStartsAGameAndQuitsIt()
	{
		StrawberryGame game = StrawberryGame.Instance;
		Assert.Equal(StrawberryGame.GameState.Offgame, game.GetState());
		Assert.Equal("offgame_music", SoundsManager.Instance.musicClip.name);
		Assert.Equal("CookCategoriesPage", UIManager.Instance.ActivePageName);

		Run("send Game StartGame false", "wait 1");
		Assert.Equal(StrawberryGame.GameState.Running, game.GetState());
		Assert.Equal("ingame_music", SoundsManager.Instance.musicClip.name);
		Assert.True(GameObject.Find("Puppy").transform.position.z > 0);

		Run("send Game QuitGame");
		Assert.Equal(StrawberryGame.GameState.Offgame, game.GetState());
		Assert.Equal("offgame_music", SoundsManager.Instance.musicClip.name);
		Assert.Equal(new Vector3(1.2f, 0, -1.5f), GameObject.Find("Puppy").transform.position);
	}
}
