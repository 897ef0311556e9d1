/*
 * Drives a companion character that follows the player along the track with a CharacterController.
 * It blends steering toward a point near the player, animation root motion during jumps, and
 * gravity. Game events arrive as messages that set flags and animator triggers. FixedUpdate turns
 * these into movement and ends with GroundCheck, Update turns the body and feeds the animator, and
 * LateUpdate places the shadow and accumulates the root-motion deltas that the next FixedUpdate
 * consumes. An optional start scene holds the puppy until a timed trigger moves the animator into
 * running. Enable and Disable are coroutines that swap the skin child, guarded by isSwitchingSkin.
 */
using SBS.Core;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Strawberry Shortcake/Puppy/StrawberryPuppy")]
[RequireComponent(typeof(TrackData))]
[RequireComponent(typeof(CharacterController))]
public class StrawberryPuppy : MonoBehaviour
{
	public StrawberryPlayer player;
	public Transform shadow;
	public Vector3 playerLocalTarget;
	public float maxVelocity;
	public float maxAcceleration;
	public Animator animator;
	/// <summary>
	/// Parameter and state hashes are computed once; the state hashes use full "Base Layer." paths
	/// because they are compared with nameHash.
	/// </summary>
	public static int startRunningTrigger = Animator.StringToHash("StartRunning");
	public static int jumpTrigger = Animator.StringToHash("JumpTrigger");
	public static int onGroundFlag = Animator.StringToHash("OnGround");
	public static int playerHitFlag = Animator.StringToHash("PlayerHit");
	public static int jumpState = Animator.StringToHash("Base Layer.Jumping");
	public static int landingState = Animator.StringToHash("Base Layer.Landing");
	public static int idleState = Animator.StringToHash("Base Layer.Idle");
	public static int runningState = Animator.StringToHash("Base Layer.Running");
	public Transform head;
	public ParticleSystem fxBark;
	protected GameObject cachedGO;
	protected StrawberryCharacter playerChar;
	protected Vector3 startPos;
	protected Quaternion startRot;
	protected bool isRunning;
	protected TrackData trackData;
	protected CharacterController charCtrl;
	protected bool onGround;
	protected Vector3 groundPosition;
	protected Vector3 groundNormal;
	protected Vector3 localGroundPos;
	protected Vector3 velocity;
	protected Vector3 acceleration;
	protected Vector3 direction;
	protected bool playerHit;
	protected Vector3 totalDeltaPos;
	protected Quaternion totalDeltaRot;
	protected bool wasJumping;
	protected float prevJumpVel;
	protected Vector3 prevAnimVel;
	protected bool isSwitchingSkin;
	protected bool showStartScene;
	protected float startSceneTimer = -1.0f;
	protected bool startSceneTriggedSent;
	/// <summary>
	/// float.MaxValue keeps the next doubling time out of reach until StartRunning or
	/// OnEndStartScene sets it to the current time.
	/// </summary>
	protected float nextDoublingTime = float.MaxValue;
	protected bool inSlidePlant;
	
	
	public bool IsSwitchingSkin()
	{
		return isSwitchingSkin;
	}
	
	public float GetNextDoublingTime()
	{
		return nextDoublingTime;
	}
	
	public void IncrementNextDoublingTime()
	{
		// Pushes the next doubling time minDeltaTime past now.
		nextDoublingTime = TimeManager.time + StrawberryDataLoader.Instance.puppyData.minDeltaTime;
	}
	
	
	private void StartGame(StrawberryGame.StartGameFlags flags)
	{
		// Tests the WithStartScene bit of the flags bitmask.
		showStartScene = (0 != (flags & StrawberryGame.StartGameFlags.WithStartScene));
		
		if (showStartScene)
		{
			gameObject.GetComponentInChildren<StrawberryShopItem>().SetupForStartScene();
		}
	}
	
	private void StartRunning()
	{
		fxBark.Stop(); fxBark.Clear();
		animator.ResetTrigger(jumpTrigger);
		animator.ResetTrigger(startRunningTrigger);
		
		// Begin StartScene (if requested)
		if (showStartScene)
		{
			// In the start scene the puppy does not move yet; UpdateStartScene turns isRunning on
			// once the animator reaches the running state.
			isRunning = false;
			startSceneTimer = TimeManager.Instance.MasterSource.TotalTime;
			startSceneTriggedSent = false;
			animator.Play("StartScene1", 0, 0.0f);
			nextDoublingTime = float.MaxValue;
		}
		
		// Start running normally
		else
		{
			isRunning = true;
			animator.Play(idleState, 0, 0.0f);
			animator.SetTrigger(startRunningTrigger);
			// On a normal start the next doubling is due immediately.
			nextDoublingTime = TimeManager.time;
		}
		
		onGround = false;
		animator.SetBool(onGroundFlag, onGround);
		animator.SetBool(playerHitFlag, playerHit);
		velocity = Vector3.zero;
		acceleration = Vector3.zero;
		direction = Vector3.forward;
		inSlidePlant = false;
	}
	
	private void EndRunning()
	{
		StrawberryShopItem item = gameObject.GetComponentInChildren<StrawberryShopItem>();
		if (item.IsSetuppedForStartScene())
		{
			item.EndStartScene();
		}
		
		isRunning = false;
	}
	
	private void QuitGame(StrawberryGame.QuitGameFlags flags)
	{
		// Restores the pose captured in Awake.
		transform.position = startPos;
		transform.rotation = startRot;
		showStartScene = false;
		startSceneTimer = -1.0f;
		startSceneTriggedSent = false;
		playerHit = false;
		onGround = false;
		animator.SetBool(onGroundFlag, onGround);
		animator.SetBool(playerHitFlag, playerHit);
		animator.ResetTrigger(jumpTrigger);
		animator.ResetTrigger(startRunningTrigger);
		animator.Play(idleState, 0, 0.0f);
	}
	
	private void ExtractVelocitiesFromAnimation(float oodt, out Vector3 animLinVel, out Vector3 animAngVel)
	{
		// oodt is one over the step length, so accumulated displacement becomes velocity: 0.02
		// units over a 0.02 s step gives 1 unit per second. Both accumulators are reset so each
		// delta is used once.
		animLinVel = totalDeltaPos * oodt;
		totalDeltaPos = Vector3.zero;

		float angle; Vector3 axis;
		totalDeltaRot.ToAngleAxis(out angle, out axis);
		totalDeltaRot = Quaternion.identity;

		// ToAngleAxis gives degrees, so the angle is converted to radians before scaling to a
		// per-second rate.
		animAngVel = axis * angle * Mathf.Deg2Rad * oodt;
	}

	private void GroundCheck()
	{
		bool wasOnGround = onGround;
		onGround = false;

		groundPosition = trackData.TokenPosition;
		// The track tangent is used only while running on a track token; otherwise the puppy's own
		// forward stands in.
		Vector3 tangent = (trackData.IsOnToken && isRunning) ? trackData.TokenTangent : transform.forward;
		// Cross(t, Cross(up, t)) is up with its component along t removed. For a flat tangent
		// (0,0,1) this gives (0,1,0). It serves as the normal when the raycast finds nothing.
		groundNormal = Vector3.Cross(tangent, Vector3.Cross(Vector3.up, tangent)).normalized;

		// The ray starts 0.1 above the pivot and reaches 10 units down. A hit within 0.3 of the
		// origin, meaning the pivot is at most 0.2 above ground, counts as grounded.
		Ray ray = new Ray(transform.position + Vector3.up * 0.1f, -Vector3.up);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 10.0f, playerChar.groundMask))
		{
			groundPosition = hit.point;
			groundNormal = hit.normal;
			if (hit.distance <= 0.3f)
			{
				onGround = true;
			}
		}
		// Ground point in the puppy's local space, used by LateUpdate to place the shadow.
		localGroundPos = Quaternion.Inverse(transform.rotation) * (groundPosition - transform.position);

		// Only on the frame of landing is vertical velocity cleared, so fall speed does not carry
		// into the next airborne phase.
		if (wasOnGround != onGround && onGround)
		{
			velocity.y = 0.0f;
			if (isRunning)
			{
				animator.CrossFade(landingState, 0.05f);
			}
		}
	}
	
	private void UpdateStartScene()
	{
		float now = TimeManager.Instance.MasterSource.TotalTime;
		
		// Send "Start" trigger event
		if (startSceneTimer >= 0.0f && now - startSceneTimer > playerChar.startSceneInterval + 0.3f && !startSceneTriggedSent)
		{
			animator.SetTrigger(startRunningTrigger);
			startSceneTriggedSent = true;
		}

		if (!isRunning && startSceneTriggedSent)
		{
			// Movement starts as soon as the animator is in, or transitioning into, the running
			// state.
			if (animator.GetCurrentAnimatorStateInfo(0).nameHash == runningState || animator.GetNextAnimatorStateInfo(0).nameHash == runningState)
			{
				isRunning = true;
			}
		}
	}
	
	private void OnEndStartScene()
	{
		if (animator.GetCurrentAnimatorStateInfo(0).nameHash == runningState || animator.GetNextAnimatorStateInfo(0).nameHash == runningState)
		{
			isRunning = true;
		}
		gameObject.GetComponentInChildren<StrawberryShopItem>().EndStartScene();
		nextDoublingTime = TimeManager.time;
	}
	
	private void OnPlayerJump()
	{
		animator.SetTrigger(jumpTrigger);
		prevJumpVel = 0.0f;
	}
	
	
	private void OnJumpOnMushroom()
	{
		animator.Play(jumpState, 0, 0.0f);
		prevJumpVel = 0.0f;
	}
	
	private void OnPlayerObstacleHit()
	{
		velocity = Vector3.zero;
		playerHit = true;
	}
	
	private void OnSlidePlantStart()
	{
		inSlidePlant = true;
	}
	
	private void OnSlidePlantJump()
	{
		inSlidePlant = false;
	}
	
	private void OnPuppyBark()
	{
		animator.SetTrigger(jumpTrigger);
		prevJumpVel = 0.0f;
		fxBark.playbackSpeed = 0.75f;
		fxBark.Play();
	}

	private void Awake()
	{
		cachedGO = gameObject;

		playerChar = player.gameObject.GetComponent<StrawberryCharacter>();
		startPos = transform.position;
		startRot = transform.rotation;
		trackData = gameObject.GetComponent<TrackData>();
		charCtrl = gameObject.GetComponent<CharacterController>();
		totalDeltaPos = Vector3.zero;
		totalDeltaRot = Quaternion.identity;
		prevAnimVel = Vector3.zero;
	}

	private void FixedUpdate()
	{
		if (null == animator)
		{
			return;
		}
		if (Time.fixedDeltaTime < float.Epsilon)
		{
			return;
		}

		// Jumping means being in the jump state before it finishes (normalizedTime below 1) or
		// transitioning into it.
		bool isJumping = (animator.GetCurrentAnimatorStateInfo(0).nameHash == jumpState && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) || (animator.GetNextAnimatorStateInfo(0).nameHash == jumpState);
		Vector3 animLinVel = Vector3.zero;
		Vector3 animAngVel = Vector3.zero;

		if (isJumping)
		{
			ExtractVelocitiesFromAnimation(1.0f / Time.fixedDeltaTime, out animLinVel, out animAngVel);
		}
		else
		{
			// Root motion outside a jump is dropped each step, so it never lands in a jump's first step.
			totalDeltaPos = Vector3.zero;
			totalDeltaRot = Quaternion.identity;
		}
		
		// While paused or nearly frozen the puppy neither moves nor ground-checks, although the
		// root motion above has already been consumed.
		if (TimeManager.Instance.MasterSource.IsPaused || TimeManager.Instance.MasterSource.TimeMultiplier < 0.0001f)
		{
			return;
		}

		if (isRunning)
		{
			float dt = Time.fixedDeltaTime;

			// Removes the root-motion velocity added last step so it does not pile up. On the step
			// a jump ends, it is kept as carry-over momentum.
			if (!wasJumping || isJumping)
			{
				velocity -= prevAnimVel;
			}
			// Vertical speed is saved so that horizontal steering, which zeroes y off the bridge,
			// leaves falling and jumping intact.
			float yVel = velocity.y;

			Vector3 newPos = transform.position;
			Vector3 playerPos = player.rigidbody.position;
			if (!playerHit)
			{
				
				Vector3 target = playerPos + player.rigidbody.rotation * playerLocalTarget;
				if (inSlidePlant)
				{
					// On a slide plant the target's x follows the player exactly, dropping the
					// lateral offset.
					target.x = player.rigidbody.position.x;
				}
				Vector3 desired = target - newPos;
				float maxV = maxVelocity * player.GetSpeedFactor();
				
				// RainbowBridge check
				if (!playerChar.IsOnRainbowBridge())
				{
					desired.y = 0.0f;
				}
				
				// Steering gain is 10: being 0.5 behind the target asks for 5 units per second,
				// capped at maxV. The player's own speed is then added and the sum capped again,
				// so the desired speed never exceeds maxV.
				desired = Vector3.ClampMagnitude(desired * 10.0f, maxV);
				if (playerChar.IsOnRainbowBridge())
				{
					desired += playerChar.GetRainbowBridgeTangent() * player.GetSpeed();
				}
				else
				{
					desired += player.transform.forward * player.GetSpeed();
				}
				desired = Vector3.ClampMagnitude(desired, maxV);
	
				// acceleration carries SmoothDamp's rate between steps. The tiny smoothing time
				// makes maxAcceleration, scaled by the speed factor, the real limit.
				velocity = Vector3.SmoothDamp(velocity, desired, ref acceleration, 0.01f, maxAcceleration * player.GetSpeedFactor(), dt);
			}
			
			// RainbowBridge check
			if (!playerChar.IsOnRainbowBridge())
			{
				velocity.y = yVel;
			}

			velocity += animLinVel;
			prevAnimVel = animLinVel;

			// Gravity and extraGravity apply only when airborne, not jumping, and off the bridge;
			// during a jump the animation supplies vertical motion.
			if (!onGround && !isJumping && !playerChar.IsOnRainbowBridge())
			{
				velocity += Physics.gravity * dt;
				velocity += Vector3.up * playerChar.extraGravity * dt;
			}

			charCtrl.Move(velocity * dt);
		}

		wasJumping = isJumping;

		// Runs even when not running, so onGround and the shadow data stay current.
		GroundCheck();
	}

	private void Update()
	{
		if (isRunning)
		{
			Vector3 dir = new Vector3(velocity.x, 0.0f, velocity.z);
			// Turns only when horizontal speed is at least 1 (squared length 1 or more), at up to
			// 90 degrees per second.
			if (Vector3.Dot(dir, dir) >= 1.0f)
			{
				direction = Vector3.RotateTowards(direction, dir.normalized, 90.0f * TimeManager.Instance.MasterSource.DeltaTime, 0.0f);
				transform.LookAt(transform.position + direction, Vector3.up);
			}
		}

		if (null == animator)
		{
			return;
		}
		
		UpdateStartScene();
		
		// While running, the animator's speed follows the player's half speed factor; otherwise it
		// runs at normal speed.
		animator.speed = (isRunning ? player.GetHalfSpeedFactor() : 1.0f);
		animator.SetBool(onGroundFlag, onGround);
		animator.SetBool(playerHitFlag, playerHit);
	}

	private void LateUpdate()
	{
		if (TimeManager.Instance.MasterSource.IsPaused || TimeManager.Instance.MasterSource.TimeMultiplier < 0.0001f)
		{
			return;
		}
		trackData.ForceUpdate();

		Vector3 tang = (trackData.IsOnToken && isRunning) ? trackData.TokenTangent : transform.forward;
		Vector3 norm = (isRunning) ? groundNormal : Vector3.up;
		// Projects the tangent onto the plane of the normal so the shadow lies flat on the ground,
		// lifted 0.006 along the normal.
		tang = Vector3.Cross(Vector3.Cross(norm, tang), norm).normalized;
		shadow.rotation = Quaternion.LookRotation(tang, norm);
		shadow.localPosition = localGroundPos + norm * 0.006f;

		if (null == animator)
		{
			return;
		}

		// Root motion is summed here every frame and consumed or discarded in FixedUpdate.
		totalDeltaPos += animator.deltaPosition;
		totalDeltaRot *= animator.deltaRotation;
	}

	public IEnumerator Enable(string skin)
	{
		Debug.Log("Enable Puppy " + skin);
		Asserts.Assert(!isSwitchingSkin);
		// Blocks overlapping switches; every exit path below clears the flag again.
		isSwitchingSkin = true;

		// Re-check
		if (null == cachedGO)
		{
			isSwitchingSkin = false;
			yield break;
		}

		gameObject.SetActive(true);

		StrawberryPuppySkin currSkin = gameObject.GetComponentInChildren<StrawberryPuppySkin>();
		// The requested skin is already attached, so nothing changes.
		if (currSkin != null && currSkin.gameObject.GetComponent<StrawberryShopItem>().id == skin)
		{
			isSwitchingSkin = false;
			yield break;
		}

		if (currSkin != null)
		{
			DestroyImmediate(currSkin.gameObject, true);
			currSkin = null;
		}

		yield return new WaitForEndOfFrame();

		StrawberryShopItem shopItem;
		if (StrawberryShopItemsManager.Instance.TryGetShopItem(skin, out shopItem))
		{
			// A known shop item is cloned and tagged PuppySkin. Otherwise a scene named after the
			// skin is loaded additively, and the object tagged PuppySkin in it is taken and given
			// the requested id.
			shopItem = shopItem.Clone();
			shopItem.gameObject.tag = "PuppySkin";
			shopItem.gameObject.SetActive(true);
		}
		else
		{
			AsyncOperation loadOp = Application.LoadLevelAdditiveAsync(skin);
			yield return loadOp;

			GameObject newSkin = GameObject.FindGameObjectWithTag("PuppySkin");
			shopItem = newSkin.GetComponent<StrawberryShopItem>();
			shopItem.id = skin;
		}

		shopItem.gameObject.GetComponent<StrawberryPuppySkin>().AttachToPuppy();

		isSwitchingSkin = false;
	}
	
	public IEnumerator Disable()
	{
		Debug.Log("Disable puppy");
		Asserts.Assert(!isSwitchingSkin);
		isSwitchingSkin = true;

		// Re-check
		if (null == cachedGO)
		{
			isSwitchingSkin = false;
			yield break;
		}

		StrawberryPuppySkin currSkin = gameObject.GetComponentInChildren<StrawberryPuppySkin>();
		if (currSkin != null)
		{
			DestroyImmediate(currSkin.gameObject, true);
			currSkin = null;
		}

		// The skin is destroyed before the puppy is deactivated.
		gameObject.SetActive(false);

		isSwitchingSkin = false;
	}
}
