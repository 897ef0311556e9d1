/*
 * A Manager-based singleton that moves play between an offgame state and a running game,
 * announcing each change through signals, SendMessage and analytics, and swapping offgame and
 * ingame music. Starting may be deferred by a coroutine until dress, puppy skin and shop asset
 * work finish, with a flag blocking repeat starts meanwhile. The player camera is hidden by
 * zeroing its culling mask and restored from the saved mask. It also delivers purchased packs,
 * tracks them and refreshes the visible shop or in-app page, and saves encrypted preferences on
 * pause and quit.
 */
using UnityEngine;
using System.Collections;
using DALTETEC.Core;
using StrawberryShortcake.Shop;

[AddComponentMenu("Strawberry Shortcake/StrawberryGame")]
public class StrawberryGame : Manager<StrawberryGame> {

	public static StrawberryGame Instance {
		get {
			return StrawberryGame.Get();
		}
	}

	public enum GameState {
		Loading,
		Offgame,
		Running
	}

	/// <summary>
	/// Values are bit flags and may be combined.
	/// </summary>
	[System.Flags]
	public enum StartGameFlags {
		None = 0,
		WithStartScene = 1 << 0,
		FromSaveMe = 1 << 1,
	}

	[System.Flags]
	public enum QuitGameFlags {
		None = 0,
		ToSaveMe = 1 << 0,
	}

	public DALTETEC.Core.Signal onStartGame = DALTETEC.Core.Signal.Create<StartGameFlags>();
	public DALTETEC.Core.Signal onQuitGame = DALTETEC.Core.Signal.Create<QuitGameFlags>();

	public StrawberryPlayer player;
	public StrawberryCamera playerCamera;

	[System.NonSerialized]
	public int abtestGroup;


	/// <summary>
	/// Holds the default Loading until Start sets Offgame.
	/// </summary>
	protected GameState state;

	/// <summary>
	/// Zero means no mask is saved; DisableCamera only saves a nonzero mask, so calling it twice
	/// keeps the first saved mask.
	/// </summary>
	protected int prevCamCullingMask;

	/// <summary>
	/// Stays true while StartGameAsync polls; state is still Offgame then, so StartGame's assertion
	/// passes and this flag is what stops a second coroutine.
	/// </summary>
	protected bool isWaitingForStartGame;

	/// <summary>
	/// The signal fires before state becomes Running, so listeners calling GetState still see
	/// Offgame.
	/// </summary>
	protected void StartGameInternal(bool withStartScene) {
		// public Signal
		onStartGame.Invoke(withStartScene? StartGameFlags.WithStartScene : StartGameFlags.None);

		// status
		this.state = GameState.Running;

		// sound
		StrawberryInterfaceSounds interfaceSound = Manager<UIRoot>.Get().gameObject.GetComponent<StrawberryInterfaceSounds>();
		interfaceSound.StopOffgameMusic();
		gameObject.GetComponent<StrawberryIngameSounds>().PlayIngameMusic();

		EnableCamera();
	}
	
	private IEnumerator StartGameAsync(bool withStartScene) {
		isWaitingForStartGame = true;
		// Polls once per fixed update until none of the three operations is busy.
		while(player.IsSwitchingDresses() || player.puppy.IsSwitchingSkin() || StrawberryShopItemsManager.Instance.IsUnloadingAssets()) {
			yield return new WaitForFixedUpdate();
		}

		isWaitingForStartGame = false;

		StartGameInternal(withStartScene);
	}

	public GameState GetState() {
		return state;
	}

	public void StartGame(bool withStartScene) {
		Asserts.Assert(GameState.Offgame == this.state);

		// Analytics and OnStartGame below run before the busy check, so they fire once even when
		// the actual start is deferred.
		if(isWaitingForStartGame) {
			return;
		}

		// omniata
		StrawberryOmniataManager.Instance.OnStartGame();

		// script
		gameObject.SendMessage("OnStartGame", SendMessageOptions.DontRequireReceiver);

		// delay
		if(player.IsSwitchingDresses() || player.puppy.IsSwitchingSkin() || StrawberryShopItemsManager.Instance.IsUnloadingAssets()) {
			StartCoroutine(StartGameAsync(withStartScene));
		} else {
			StartGameInternal(withStartScene);
		}
	}

	public void QuitGame() {
		Asserts.Assert(GameState.Running == this.state);

		// omniata
		StrawberryOmniataManager.Instance.OnQuitGame();

		// script
		gameObject.SendMessage("OnQuitGame", SendMessageOptions.DontRequireReceiver);

		// public Signal
		onQuitGame.Invoke(QuitGameFlags.None);

		// status
		this.state = GameState.Offgame;

		// sound
		StrawberryInterfaceSounds uiSound = Manager<UIRoot>.Get().gameObject.GetComponent<StrawberryInterfaceSounds>();
		// Music is switched only when the offgame clip is not already playing.
		if(SoundsManager.Instance.musicClip != uiSound.offgameMusic) {
			gameObject.GetComponent<StrawberryIngameSounds>().StopIngameMusic();
			uiSound.PlayOffgameMusic();
		}
	}

	/// <summary>
	/// Fires a quit with ToSaveMe and then a start with FromSaveMe while state stays Running, so
	/// listeners can tell this continuation from a real quit and start; analytics and SendMessage
	/// are not called.
	/// </summary>
	public void SaveMe() {
		Asserts.Assert(GameState.Running == this.state);

		// public Signal
		onQuitGame.Invoke(QuitGameFlags.ToSaveMe);

		// sound
		gameObject.GetComponent<StrawberryIngameSounds>().PlayIngameMusic();

		// public Signal
		onStartGame.Invoke(StartGameFlags.FromSaveMe);
	}

	public void DisableCamera() {
		// disable the camera
		if(null != playerCamera && playerCamera.camera.cullingMask != 0) {
			this.prevCamCullingMask = playerCamera.camera.cullingMask;
			playerCamera.camera.cullingMask = 0;
		}

	}

	public void EnableCamera() {
		// enable the camera
		if(null != playerCamera && 0 != prevCamCullingMask) {
			playerCamera.camera.cullingMask = prevCamCullingMask;
			this.prevCamCullingMask = 0;
		}
	}

	public void GiveInApp(string productName, bool trackPurchase) {
		StrawberryShortcake.Shop.Pack pack = StrawberryDataLoader.Instance.GetPack(productName);

		if(null == pack) {
			return;
		}
			
		// Consumable packs are delivered and tracked on every call; others only on the first, when
		// owned flips to true. A repeat call for an owned pack still refreshes the UI below.
		if(pack.consumable) {
			pack.GiveToPlayer();

			// omniata
			if(trackPurchase && null != StrawberryOmniataManager.Instance) {
				StrawberryOmniataManager.Instance.TrackPurchase(productName, pack.GetABTestPrice(abtestGroup));
			}

			// appsflyer
			if(trackPurchase && null != StrawberryAppsFlyerManager.Instance) {
				StrawberryAppsFlyerManager.Instance.OnInAppDone(pack.GetABTestPrice(abtestGroup));
			}

		} else {
			if(!pack.owned) {
				pack.owned = true;
				
				pack.GiveToPlayer();

				// omniata
				if(trackPurchase && null != StrawberryOmniataManager.Instance) {
					StrawberryOmniataManager.Instance.TrackPurchase(productName, pack.GetABTestPrice(abtestGroup));
				}

				// appsflyer
				if(trackPurchase && null != StrawberryAppsFlyerManager.Instance) {
					StrawberryAppsFlyerManager.Instance.OnInAppDone(pack.GetABTestPrice(abtestGroup));
				}
			}
		}

		UIPage page = UIManager.Instance.ActivePage;
		if(null != page) {
			UIShopPage shopPage = page.gameObject.GetComponent<UIShopPage>();
			if(null != shopPage) {
				shopPage.UpdateBuyInapp();

				// The unlocked-items popup is shown only if the pack contains an UnlockFruit item.
				bool hasFruit = false;
				foreach(IShopItem item in pack.items) {
					if(item.type == ItemType.UnlockFruit) {
						hasFruit = true;
						break;
					}
				}

				if(hasFruit) {
					Manager<UIRoot>.Get().ShowUnlockedItemsPopup();
				}
			}

			UIInAppPage inappPage = page.gameObject.GetComponent<UIInAppPage>();
			if(null != inappPage) {
				inappPage.UpdateCoins();
				inappPage.UpdateInappButtons();
			}
		}
	}

	/// <summary>
	/// Overload that always tracks the purchase.
	/// </summary>
	public void GiveInApp(string productName) {
		GiveInApp(productName, true);
	}

	void Start() {
		Shader.WarmupAllShaders();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		this.state = GameState.Offgame;

		// sound
		StrawberryInterfaceSounds uiSound = Manager<UIRoot>.Get().gameObject.GetComponent<StrawberryInterfaceSounds>();
		uiSound.PlayOffgameMusic();
	}

	void OnApplicationPause(bool paused) {
		// Pausing restores the system sleep setting and saves preferences; resuming keeps the
		// screen awake and notifies Android purchases.
		Screen.sleepTimeout = paused? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
		if (paused)
		{
			EncryptedPlayerPrefs.Save();
		}

		if(!paused) {
			AndroidInAppPurchase.OnApplicationResumed();
		}

		// Pausing during IngamePage with no popup in front raises PausePopup, pushing it and
		// tracking only when it was not already open.
		if (paused && "IngamePage" == UIManager.Instance.ActivePageName)
		{
			UIPopup front = UIManager.Instance.FrontPopup;
			if (null == front) {
				string popupName = "PausePopup";
				if(!UIManager.Instance.BringPopupToFront(popupName)) {
					UIManager.Instance.PushPopup(popupName);
					if(null != StrawberryOmniataManager.Instance) {
						StrawberryOmniataManager.Instance.TrackUiPopup("pause");
					}
				}
			}
		}
	}

	void Update() {
		// x0.1 time
		if(Input.GetKeyDown(KeyCode.R)) {
			// R toggles speed: any multiplier of 1 or more becomes 0.1, anything below becomes 1.
			if(TimeManager.Instance.MasterSource.TimeMultiplier >= 1.0f) {
				TimeManager.Instance.MasterSource.TimeMultiplier = 0.1f;
			} else {
				TimeManager.Instance.MasterSource.TimeMultiplier = 1.0f;
			}
		}
	}

	void OnApplicationQuit(){
		EncryptedPlayerPrefs.Save();
	}
}
