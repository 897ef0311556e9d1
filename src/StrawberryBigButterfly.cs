using UnityEngine;

/// <summary>
/// Controls the behaviour of the big butterfly that appears on the first lap of the map
/// </summary>
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Strawberry Shortcake/Misc/StrawberryBigButterfly")]
public class StrawberryBigButterfly : MonoBehaviour
{
	//==============================
	// PUBLIC MEMBERS
	//==============================
	
	/// <summary>
	/// How much to multiply the butterfly's height toward the player's. 0 = same height, more than 1 = diverge toward the player's height
	/// </summary>
	public float yMultiplier = 1;
	
	//==============================
	// PROTECTED MEMBERS
	//==============================
	
	/// <summary>
	/// Controls the special effects on the butterfly
	/// </summary>
	protected Animator animator = null;
	
	/// <summary>
	/// Player, to follow his movement
	/// </summary>
	protected StrawberryPlayer player = null;

	/// <summary>
	/// Object associated
	/// </summary>
	protected StrawberryPoolObject poolObject = null;

	/// <summary>
	/// Moment when the butterfly evades to one side or the other
	/// </summary>
	protected float startEvadeTime = 0;
	
	/// <summary>
	/// +1 to evade right, -1 to evade left, 0 to don't do anything special
	/// </summary>
	protected int evadeLeftOrRight = 0;
	
	/// <summary>
	/// Audio source (for volume fading too).
	/// </summary>
	protected AudioSource audioSource = null;

	/// <summary>
	/// Volume at which the audio source of this sound is at by default
	/// </summary>
	protected float prevVolume;
	
	/// <summary>
	/// Moment (in game seconds) at which we start fading out of existence
	/// </summary>
	protected float fadeOutTime = -1;
	
	/// <summary>
	/// Names of the animation states for the butterfly, used to compare with the state calling an event callback 
	/// </summary>
	public static int startState = Animator.StringToHash("Base Layer.Start"), loopState = Animator.StringToHash("Base Layer.Loop"), endState = Animator.StringToHash("Base Layer.End");

	/// <summary>
	/// Reset whenever the object is enabled, so a reused pooled butterfly does not skip straight to
	/// its exit.
	/// </summary>
	public static int playerJumpsOffTrigger = Animator.StringToHash("PlayerJumpsOffTrigger");
	
	/// <summary>
	/// Stops the sound before returning to the pool, so a freed butterfly does not keep playing.
	/// </summary>
	public void OnQuitGame()
	{
		SoundsManager.Instance.StopSource (audioSource);
		poolObject.PoolCollection.Free (poolObject);
	}
	/// <summary>
	/// Initialize this object
	/// </summary>
	void Awake()
	{
		animator = gameObject.GetComponent<Animator>();
		poolObject = gameObject.GetComponent<StrawberryPoolObject>();
		audioSource = gameObject.GetComponent<AudioSource>();
		// Kept as the full volume to restore in ShowGraphicsEvent and to fade from.
		prevVolume = audioSource.volume;
	}
	
	/// <summary>
	/// Find our player in the scene
	/// </summary>
	void Start()
	{
		// Needs an object tagged "Player" with a StrawberryPlayer component, or this throws.
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<StrawberryPlayer>();
	}
	
	/// <summary>
	/// Restart the animator on the best starting state of the butterfly
	/// </summary>
	void OnEnable()
	{
		animator.ResetTrigger(playerJumpsOffTrigger);
		animator.Play(startState);
		// Stays hidden until the animation fires ShowGraphicsEvent.
		gameObject.GetComponentInChildren<Renderer>().enabled = false;
		
		// Reset the values for the evading effects
		startEvadeTime = 0;
		evadeLeftOrRight = 0;
	}
	
	/// <summary>
	/// Move the butterfly in the same x coordinate as the player
	/// </summary>
	void FixedUpdate()
	{
		// Predict where the player will be by the next frame
		Vector3 pos = player.rigidbody.position + player.rigidbody.velocity * Time.fixedDeltaTime;
		
		// Don't touch the y position, let the animator handle that. Just follow the player's horzontal movement
		pos.y = transform.position.y;
		// Only x and z follow the predicted player position; y is moved by LateUpdate from the
		// animator delta.
		transform.position = pos;
	}
	
	/// <summary>
	/// Handle the evading offset movement
	/// </summary>
	void Update()
	{
		switch(evadeLeftOrRight)
		{
			case -1:
			case 1:
			{
				float delta = TimeManager.Instance.MasterSource.TotalTime - startEvadeTime;
				// The evade lasts 0.4 seconds: 0.2 to tilt, then 0.2 to come back.
				if(delta >= 0.4f)
				{
					// This is the end of the evading movement
					evadeLeftOrRight = 0;
					transform.rotation = Quaternion.identity;
				}
				else
				{
					// Rotate toward, and then return from the side.
					const float amplitude = -12;
					// Tilts up to 12 degrees, against the evade direction because the amplitude is
					// negative, then eases back to 0.
					float rot = 
					(delta <= 0.2f? DALTETEC.Math.DALTETECEasing.EaseInQuad(delta, 0, amplitude * evadeLeftOrRight, 0.2f): 
					 			    DALTETEC.Math.DALTETECEasing.EaseOutQuad(delta - 0.2f, amplitude * evadeLeftOrRight, -amplitude * evadeLeftOrRight, 0.2f));
							
				 	transform.rotation = Quaternion.AngleAxis( rot, Vector3.forward );
				}
			}
			break;
		}
		
		// Detect the end animation, just to kill this object before going into the cake zone
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		// Returns to the pool once the End state has fully played.
		if(state.nameHash == endState && state.normalizedTime >= 1)
			poolObject.PoolCollection.Free(poolObject);
	}
	
	/// <summary>
	/// Apply the Y offset from the animator to the butterfly
	/// </summary>
	void LateUpdate()
	{
		// Adds only the animator's motion for this frame; the y part is scaled by yMultiplier.
		Vector3 anim_pos = animator.deltaPosition;
		anim_pos.y *= yMultiplier;
		transform.position += anim_pos;
		
		// The afterprocessing happens here so who cares if Update is called or not, let's handle it in here if the game is not paused
		TimeSource src = TimeManager.Instance.MasterSource;
		// The fade measures game time, so it is frozen while paused or while time is stopped.
		if(src.IsPaused || src.TimeMultiplier < float.Epsilon)
			return;
			
		if(fadeOutTime > 0)
		{
			float tdelta = src.TotalTime - fadeOutTime;
			// The volume fades linearly from prevVolume to 0 over one second, then the source
			// stops.
			if(tdelta > 1)
			{
				// It's done
				SoundsManager.Instance.StopSource(audioSource);
				fadeOutTime = -1;
			}
			else
			{
				audioSource.volume = DALTETEC.Math.DALTETECEasing.EaseNone(tdelta, prevVolume, -prevVolume, 1.0f);
			}
		}
	}
	
	/// <summary>
	/// Event callback that makes the butterfly appear and start playing the sound
	/// </summary>
	void ShowGraphicsEvent()
	{
		gameObject.GetComponentInChildren<Renderer>().enabled = true;
		// Cancels any pending fade so the sound replays at full volume.
		fadeOutTime = -1;
		audioSource.volume = prevVolume;
		SoundsManager.Instance.PlaySource(audioSource);
		StrawberryGame.Instance.gameObject.GetComponent<StrawberryIngameSounds>().FadeIngameMusic(0.3f, 1.0f);
	}
	
	/// <summary>
	/// Event callback that sends the message to the player so he starts playing the jump on butterfly animation
	/// </summary>
	void PlayerJumpsOnButterflyEvent()
	{
		player.gameObject.SendMessage("OnJumpsOnButterfly");
	}
	
	/// <summary>
	/// An external object has called OnPlayerJumpsOffButterfly, that means the player jumped off the butterfly
	/// </summary>
	void OnPlayerJumpsOffButterfly()
	{
		// Starts the one-second fade handled in LateUpdate.
		fadeOutTime = TimeManager.Instance.MasterSource.TotalTime;
		animator.SetTrigger(playerJumpsOffTrigger);
		StrawberryGame.Instance.gameObject.GetComponent<StrawberryIngameSounds>().FadeIngameMusic(1.0f, 1.0f);
	}
	
	/// <summary>
	/// An obstacle was placed on the player's way that can be evaded to the left
	/// </summary>
	void OnEvadeLeft()
	{
		evadeLeftOrRight = -1;
		startEvadeTime = TimeManager.Instance.MasterSource.TotalTime;
	}
	
	/// <summary>
	/// An obstacle was placed on the player's way that can be evaded to the right
	/// </summary>
	void OnEvadeRight()
	{
		evadeLeftOrRight = +1;
		startEvadeTime = TimeManager.Instance.MasterSource.TotalTime;
	}
}
