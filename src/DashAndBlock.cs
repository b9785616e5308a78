/*
 * Runs one player-controlled fighter: it reads an InControl device into button flags and stick
 * axes, then each Update drives dashing, blocking, the bash-back after a dash is blocked, cooldown
 * recovery, hill capture, taunting, pausing and returning to level 0. Dash and block cooldowns are
 * absolute deadlines in Time.timeSinceLevelLoad seconds, which the DashWait and BlockWait
 * coroutines set when an action ends and which Update compares against to re-enable the action.
 * While dashing, HitTest picks the closest tagged object within hitRadius, and the scene's
 * WinState decides by game type whether the target is killed, scored or only hit. Kill reports the
 * death to WinState and deactivates the fighter; ReSpawn reactivates it.
 */
using UnityEngine;
using System.Collections;
using InControl;
using System.Collections.Generic;
using PriveTro;
using UnityEngine.UI;
public class DashAndBlock : MonoBehaviour
{
	/// <summary>
	/// Dash tuning and effects; DashStunDuration is a length in seconds, while DashStunDurationTime
	/// holds the deadline derived from it.
	/// </summary>
	[System.Serializable]
	public class Dashing
	{
		public float DashSpeed = 6f;
		public float DashDuration = 0.1f;
		public float DashStunDuration = 1f;
		public GameObject DashEffect;
		public GameObject DashHitEffect;
		public GameObject DashReadyEffect;
		public AudioSource dashEndEFX;
		public AudioSource dashMidEFX;
		public float hitRadius;
		/// <summary>
		/// Absolute time, not a duration: set to now plus DashStunDuration when a dash or block
		/// ends, and Update re-enables dashing once timeSinceLevelLoad passes it.
		/// </summary>
		public float DashStunDurationTime{ //public so we only have to write in one position
			get{ return _DashStunDurationTime; }
			set{ _DashStunDurationTime = value; }
		}
		private float _DashStunDurationTime;
	}
	/// <summary>
	/// Block tuning and effects, plus the two deadlines (bash-back end and block ready) and the
	/// push direction of the bash-back.
	/// </summary>
	[System.Serializable]
	public class Blocking
	{
		public GameObject ShieldPrefab;
		public GameObject ShieldUpEffect;
		public Transform ShieldPosition; 
		public GameObject BlockReadyEffect;
		public GameObject BlockUnreadyEffect;

		public float BlockDuration = 1f;
		public float BlockStunDuration = 1f;
		/// <summary>
		/// Deadline for the bash-back, set to now plus BlockbashTime when a dash is stopped by a
		/// block or by another dash.
		/// </summary>
		public float blockBashTimeTime{ //public so we only have to write in one position
			get{ return _blockBashTimeTime; }
			set{ _blockBashTimeTime = value; }
		}
		private float _blockBashTimeTime;
		/// <summary>
		/// Deadline after which Update re-enables blocking; Block and BlockWait both write it.
		/// </summary>
		public float BlockStunDurationTime{ //public so we only have to write in one position
			get{ return _BlockStunDurationTime; }
			set{ _BlockStunDurationTime = value; }
		}
		private float _BlockStunDurationTime;
		public float BlockbashTime = 0.5f;
		public float BashForce = 60;

		/// <summary>
		/// Horizontal sign of the bash-back push, -1 or 1 from this fighter's localScale.x; Update
		/// pushes along (inX, 0.4) normalized, so with BashForce 60 and inX 1 that is about (55.7,
		/// 22.3) units per second.
		/// </summary>
		public float inX{ //public so we only have to write in one position
			get{ return _inX; }
			set{ _inX = value; }
		}
		private float _inX;
	}
	/// <summary>
	/// Set by EnterKOTH and cleared by PauseKOTH or ExitKOTH; while set, the KOTH countdown is
	/// held.
	/// </summary>
	private bool KOTHContested;
	private bool capturingKOTH;
	private bool capturedHeadHunterHill;
	/// <summary>
	/// Clamped into the range 0 to MaxCrystals at the start of each Update.
	/// </summary>
	[System.NonSerialized]
	public int crystals;
	/// <summary>
	/// Hits left before this fighter dies in Juggernaut; ReSpawn sets it back to 10.
	/// </summary>
	private int juggerHits = 10;
	/// <summary>
	/// Counts down while an uncontested hill is held; reset to KOTHTimeNeeded in Awake, after a
	/// capture and by ResetKOTHTime.
	/// </summary>
	public float KOTHTimeRemaining = 5;
	public float KOTHTimeNeeded = 5;
	/// <summary>
	/// Overwritten in Awake with winstate.MaximumCrystals.
	/// </summary>
	[System.NonSerialized]
	public int MaxCrystals = 20;
	public HoverAbove hover;
	/// <summary>
	/// Zero-based index of the player who blocked this fighter's dash, or -1 after two dashes
	/// clash, which keeps the block from being reported.
	/// </summary>
	private int lastBlockingPlayer;
	public int team;



	public int deaths;



	/// <summary>
	/// Button flags below are refreshed each frame by ControllerInput: RightBumper dashes,
	/// LeftBumper or Action3 blocks, Action4 taunts, Action2 quits while paused, Action1 confirms.
	/// </summary>
	private bool controllerTriggers;
	private bool aActiv;
	private bool xActiv;
	private bool circleActive; 
	private bool triActive; 
	/// <summary>
	/// One-based player number; Update does nothing while it is 0 or less, and WinState calls
	/// receive it minus one.
	/// </summary>
	public int assignedPLayer;
	public int assignedPLayerTwo;
	private CharacterMoveScript2D charMove;
	private CharacterMotor controllerComp;
	public CharacterController controllerCompTwo;
	public List<GameObject> ThingsToDestroyOnDeath = new List<GameObject>();
	/// <summary>
	/// Gates every gameplay action in Update; cleared by Taunt and DisableMovement.
	/// </summary>
	private bool CanDo = true;
	private bool dashEnable = true;
	private bool blockEnable = true;
	public GameObject CrystalPrefab;
	/// <summary>
	/// Edge detector for the pause button, so holding it calls winstate.Pause only once until it is
	/// released.
	/// </summary>
	private bool releasePause = true;
	public Blocking BlockValues = new Blocking();
	public Dashing DashValues = new Dashing();

	/// <summary>
	/// Motor gravity and fall speed captured in Awake, restored by BlockWait after blocking zeroes
	/// them.
	/// </summary>
	private float grav = 1;
	private float maxFall = 1;
	public GameObject SandPoof;
	public AudioSource[] SoundEffects;
	public AudioSource[] DashSounds;
	public AudioSource[] BlockSounds;
	private float tauntDuration = 2;
	private float CameraShakeAmount = 1.5f;
	private float CameraShakeTime = 0.2f;

	/// <summary>
	/// Index of the last clip played, so the next block or dash sound differs from it when more
	/// than one clip exists.
	/// </summary>
	private int oldBlockSound;
	private int oldDashSound;

	public GameObject DeathAnimation;

	private bool dashing = false;
	private bool blocking = false;
	private float inputX;
	private float inputY;
	private bool pauseButton = false;
	private bool taunting = false;
	private GameObject tauntAni;

	/// <summary>
	/// Normalized direction of the latest dash, set only in Dash.
	/// </summary>
	private Vector3 DashInputMove;
	/// <summary>
	/// Position where the current dash began; HitRotate uses it to orient the hit effect.
	/// </summary>
	private Vector3 DashStart;

	/// <summary>
	/// True during the bash-back phase; it suppresses dash movement and cooldown recovery.
	/// </summary>
	private bool gotBlocked = false;
	private WinState winstate;

	/// <summary>
	/// Shared by every instance: each Start overwrites it and staticplayerNumber, so GetPlayer only
	/// knows the fighter whose Start ran last.
	/// </summary>
	private static GameObject myGameObject;
    private bool pressedYesTut;

	public InputDevice MyInputDevice
	{
		get{ return myInputDevice;}
	}
	public Vector3 GetDashInput
	{
		get
		{ 
			return DashInputMove;
		}
	}

	/// <summary>
	/// Expects scene objects named "WinState" and "P" followed by assignedPLayer, with the
	/// components fetched here.
	/// </summary>
	private void Awake(){
		charMove = GetComponent<CharacterMoveScript2D> ();
		controllerComp = GetComponent<CharacterMotor> ();
		grav = controllerComp.movement.gravity;
		maxFall = controllerComp.movement.maxFallSpeed;
		winstate = GameObject.Find ("WinState").GetComponent<WinState> ();
		KOTHTimeRemaining = KOTHTimeNeeded;
		MaxCrystals = winstate.MaximumCrystals;
		hover = GameObject.Find ("P" + assignedPLayer).GetComponent<HoverAbove>();
	}


	private void Start(){
		staticplayerNumber = assignedPLayer;
		myGameObject = this.gameObject;
	}


	private static int staticplayerNumber = 1;

	InputDevice myInputDevice;
	
	public void AssignPlayer()
	{
	}
	/// <summary>
	/// Until a device is assigned, ControllerInput leaves every flag and axis at its last value.
	/// </summary>
	public void AssignPlayer(InputDevice refference)
	{
		myInputDevice = refference;
	}
	
	 void OnApplicationQuit() {
	}
	
	
	public void AssignHover(HoverAbove theHover){
		hover = theHover;
	}
	public bool IsTaunting()
	{
		return taunting;
	}
	public WinState GetWinstate()
	{
		return winstate;
	}
	/// <summary>
	/// D-pad directions override the stick with full values; for example, stick Y 0.3 with DPadUp
	/// held gives inputY 1.
	/// </summary>
	void ControllerInput(){

		if(myInputDevice != null)
		{
			if(myInputDevice.Action1){
				aActiv = true;
			}
			else
				aActiv = false;
			if(myInputDevice.Action4)
				triActive = true;
			else
				triActive = false;
			if(myInputDevice.Action2)
				circleActive = true;
			else
				circleActive = false;
			if(myInputDevice.Command)
				pauseButton = true;
			else
				pauseButton = false;
			if(myInputDevice.LeftBumper || myInputDevice.Action3)
				xActiv = true;
			else
				xActiv = false;
			if(myInputDevice.RightBumper)
				controllerTriggers = true;
			else
				controllerTriggers = false;
			#region Movement

			inputX = myInputDevice.LeftStickX;
			inputY = myInputDevice.LeftStickY;
			if(myInputDevice.DPadUp)
			{
				inputY = 1;
			}
			else if(myInputDevice.DPadDown)
			{
				inputY =-1;
			}
			else if(myInputDevice.LeftStickY == 0)
			{
				inputY = 0;
			}
			
			if(myInputDevice.DPadLeft)
			{
				inputX = -1;
			}
			else if(myInputDevice.DPadRight)
			{
				inputX = 1;
			}
			else if(myInputDevice.LeftStickX == 0)
			{
				inputX = 0;
			}	
			#endregion
		}
	}
	bool pressedOnce;
	void Update () {
		if(crystals > MaxCrystals)
			crystals = MaxCrystals;
		if(crystals < 0)
			crystals = 0;
		if(assignedPLayer > 0){
			ControllerInput();

			// Registers this player with the tutorial once, on the first Action1 press while it is
			// shown and tutshow is below 4.
			if(Global.showTut && winstate.tutshow < 4 && !pressedYesTut && aActiv)
			{
				winstate.AddToTut(assignedPLayer);

				pressedYesTut = true;
			}

			// Everything inside is skipped during a taunt, after DisableMovement and while the
			// game is paused.
			if(CanDo && !winstate.paused){
					
				if(dashEnable){
					if(!blocking){
						// A dash needs a non-zero direction; with the default DashDuration of 0.1
						// the rumble reset is scheduled after 0 seconds.
						if(controllerTriggers && !dashing && !blocking){
							Vector2 tempDir = new Vector2(inputX, inputY); // Could be wrong not sure
							if(tempDir.magnitude > 0){
								Dash(tempDir);
								Vibrate(0,1,0,.2f);
								StartCoroutine( ResetRumble(DashValues.DashDuration - .1f));
								
							}	
						}
					}
				}
				// Bash-back phase. Dash and block stay disabled until the deadline passes, then
				// both are restored through the wait coroutines after 0.4 s and the block is
				// reported, unless the bash came from a clash.
				if(gotBlocked){
					
					dashing = false;
					blockEnable = false;
					dashEnable = false;
					charMove.canMove = false;
					// Until the bash deadline the fighter is pushed each frame, so with
					// BlockbashTime 0.5 the push lasts half a second.
					if(Time.timeSinceLevelLoad <= BlockValues.blockBashTimeTime){
						Instantiate(DashValues.DashEffect, transform.position, Quaternion.identity);
						controllerCompTwo.Move(new Vector3(BlockValues.inX ,0.4f,0).normalized * BlockValues.BashForce * Time.deltaTime);
					}else{
						inputX = 0f;
						inputY = 0f;
						controllerComp.grounded = true;
						gotBlocked = false;
						StartCoroutine( BlockWait(grav, maxFall, 0.4f));
						StartCoroutine(DashWait(grav, maxFall, 0.4f));
						// Only a real block is reported; a clash left lastBlockingPlayer at -1.
						if(lastBlockingPlayer >= 0)
						winstate.BlockedPlayer(lastBlockingPlayer);
					}
				}
				// Moves the dash each frame, then checks for a target within hitRadius.
				if(dashing && !gotBlocked){
					controllerCompTwo.Move(DashInputMove * DashValues.DashSpeed * Time.deltaTime);
					
					GameObject enemy;
					if(HitTest(out enemy)){
						if(enemy.tag == "Player" || enemy.tag == "Enemy"){
							DashAndBlock dashB = enemy.GetComponent<DashAndBlock>();
							if(dashB != null){
								// A target that is not blocking either clashes, when it is also
								// dashing, or is resolved by game type below.
								if(!dashB.blocking){
									// Two dashes meeting bounce off each other like a block, but
									// no block is counted.
									if(dashB.dashing){
										
										BlockValues.inX = transform.localScale.x < 0? -1: 1; // this shit is bad and I know it
										gotBlocked = true;
										lastBlockingPlayer = -1;
										SoundEffects[2].Play();
										charMove.canMove = false;
										BlockValues.blockBashTimeTime = Time.timeSinceLevelLoad + BlockValues.BlockbashTime;
										return;
									}


								// TDM kills only members of another team; FFA and the final branch
								// score and kill; KOTH and HeadHunter kill without scoring here.
								if(winstate.gameType == WinState.GameType.TDM)
								{

									if(dashB.team != team) // If I am playing against another team
									{
										GameObject hitEffect = Instantiate(DashValues.DashHitEffect, new Vector3(enemy.transform.position.x, enemy.transform.position.y, 4.2f), Quaternion.identity) as GameObject;
										hitEffect.GetComponent<HitRotate>().RotateDir(DashStart);
										dashB.Kill();
										winstate.Score(assignedPLayer, team);
									}
								}
								else if (winstate.gameType == WinState.GameType.FFA)
								{
									GameObject hitEffect = Instantiate(DashValues.DashHitEffect, new Vector3(enemy.transform.position.x, enemy.transform.position.y, 4.2f), Quaternion.identity) as GameObject;
									hitEffect.GetComponent<HitRotate>().RotateDir(DashStart);
									winstate.Score(assignedPLayer);
									dashB.Kill();
									winstate.PlayerDeath (assignedPLayer-1);
								}
								else if (winstate.gameType == WinState.GameType.KOTH)
								{
									GameObject hitEffect = Instantiate(DashValues.DashHitEffect, new Vector3(enemy.transform.position.x, enemy.transform.position.y, 4.2f), Quaternion.identity) as GameObject;
									hitEffect.GetComponent<HitRotate>().RotateDir(DashStart);
									dashB.Kill();
									winstate.PlayerDeath (assignedPLayer-1);
								}
								else if (winstate.gameType == WinState.GameType.HeadHunter)
								{
									GameObject hitEffect = Instantiate(DashValues.DashHitEffect, new Vector3(enemy.transform.position.x, enemy.transform.position.y, 4.2f), Quaternion.identity) as GameObject;
									hitEffect.GetComponent<HitRotate>().RotateDir(DashStart);
									dashB.Kill();
									winstate.PlayerDeath (assignedPLayer-1);
								}
								else if (winstate.gameType == WinState.GameType.Juggernaut)
								{
									// Juggernaut hits only count between fighters on the same
									// team; with juggerHits starting at 10, the tenth hit kills
									// the target, and this fighter's team becomes 1.
									if(dashB.team == team) // If I am the same team
									{
										GameObject hitEffect = Instantiate(DashValues.DashHitEffect, new Vector3(enemy.transform.position.x, enemy.transform.position.y, 4.2f), Quaternion.identity) as GameObject;
										hitEffect.GetComponent<HitRotate>().RotateDir(DashStart);
										dashB.JuggerHit();

										if(dashB.GetJuggerHits() <=0)
										{
											dashB.Kill();
											winstate.PlayerDeath (assignedPLayer-1);
											winstate.Score(assignedPLayer);
											team = 1;
										}
									}
								}
								else
								{
									GameObject hitEffect = Instantiate(DashValues.DashHitEffect, new Vector3(enemy.transform.position.x, enemy.transform.position.y, 4.2f), Quaternion.identity) as GameObject;
									hitEffect.GetComponent<HitRotate>().RotateDir(DashStart);
									winstate.Score(assignedPLayer);
									dashB.Kill();
									winstate.PlayerDeath (assignedPLayer-1);
								}
									
								}else{
										// The target is blocking: this fighter enters the
										// bash-back, records the blocker's zero-based index, and
										// starts ResetRumble by name on the blocker.
										BlockValues.inX = transform.localScale.x < 0? -1: 1; // this shit is bad and I know it
										gotBlocked = true;
										SoundEffects[2].Play();
										charMove.canMove = false;
										BlockValues.blockBashTimeTime = Time.timeSinceLevelLoad + BlockValues.BlockbashTime;
										lastBlockingPlayer = dashB.assignedPLayer-1;
										if(BlockValues.inX > 0)
										Vibrate(0,0,0f,.5f);
										else
										Vibrate(0,0,.5f,0);
										dashB.StartCoroutine( "ResetRumble",0.4f);
								}
							}
						}
					}
				}
				// Dash becomes ready again once the dash deadline has passed, unless a bash-back
				// is still running.
				if(Time.timeSinceLevelLoad > DashValues.DashStunDurationTime && !dashEnable && !gotBlocked){
					Vibrate(0,.7f,0f,.1f);
					StartCoroutine( ResetRumble(.15f));
					Instantiate(DashValues.DashReadyEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z -1), new Quaternion(-.7f, 0, 0, .7f));
					dashEnable = true;
				}
				
				
				// Blocking is refused while dashing.
				if(blockEnable && ! dashing){
					if(xActiv){
						Block();
						Vibrate(1,0f,0f,0);
						StartCoroutine(ResetRumble(0.2f));
					}
				}
				
				// Block sets this deadline to now plus BlockDuration plus 7, but BlockWait
				// replaces it when the block ends: with both durations 1, a block at t=10 has
				// deadline 18 until t=11, then 12, so blocking returns at 12.
				if(Time.timeSinceLevelLoad >= BlockValues.BlockStunDurationTime && !blockEnable && !dashing && !gotBlocked){
					
					Instantiate(BlockValues.BlockReadyEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z -1), new Quaternion(-.7f, 0, 0, .7f));
					Vibrate(.5f,0,.2f,0);
					StartCoroutine(ResetRumble(0.2f));
					blockEnable = true;
				}
			
				// Hill handling applies only after EnterKOTH; capturingKOTH is never set otherwise
				// in this class.
				if(capturingKOTH)
				{
					if(winstate.gameType == WinState.GameType.KOTH)
					{
						if(!KOTHContested)
						{
							// Shown to one decimal, such as "3.2"; reaching zero scores once,
							// removes the hills and resets the timer.
							KOTHTimeRemaining -=Time.deltaTime;
							hover.ChangeText(KOTHTimeRemaining.ToString("0.0"));
							if(KOTHTimeRemaining <=0)
							{
								winstate.Score(assignedPLayer);
								winstate.DestroyAllHills();
								KOTHTimeRemaining = KOTHTimeNeeded;
								ExitKOTH();
							}
						}
					}
					else if(winstate.gameType == WinState.GameType.HeadHunter)
					{
						// Banks every carried crystal once per hill entry; with none carried it
						// keeps checking each frame until crystals arrive or ExitKOTH clears the
						// flag.
						if(!capturedHeadHunterHill)
						{
							if(crystals > 0)
							{
								winstate.Score_HeadHunter(assignedPLayer, crystals);
								crystals = 0;
								capturedHeadHunterHill = true;
							}
						}
					}
				}
				if(triActive)
				{

					// Taunting requires standing on the ground; Taunt clears CanDo, so this block
					// is not reached again until TauntWait ends.
					if(charMove.IsGrounded())
					{
						if(!taunting)
						Taunt();
					}
				}
			}

			// Clears the hover text every frame this fighter is not on a hill.
			if(winstate.gameType == WinState.GameType.KOTH && capturingKOTH == false)
			{
				hover.ChangeText(string.Empty);
			}

			// Pause handling sits outside the CanDo gate, so it still works during a taunt.
			if(!WinState.tutIsShowing)
			{
				if(pauseButton)
				{
					if(releasePause)
					{
						winstate.Pause();
						releasePause = false;
					}
				}
				else
				{
					if(!releasePause)
					releasePause = true;
				}


				// While paused, Action2 resets globals, restores time scale and loads level 0;
				// Action1 calls winstate.Pause again.
				if(winstate.paused)
				{
					if(circleActive)
					{
						Global.Reset();
						Time.timeScale = 1;
						winstate.ResetVibration();
						winstate.Pause();
						winstate.LoadLevel(0);
					}
					if(aActiv)
					{
						winstate.Pause();
					}
				}
			}

			// In an error state, Action1 takes the same return-to-level-0 path.
			if(winstate.Error)
				if(aActiv)
				{
					Global.Reset();
					Time.timeScale = 1;
					winstate.ResetVibration();
					winstate.Pause();
					winstate.LoadLevel(0);
				}
		}
	
	
	}

	
	
	void Vibrate(float Lm, float Rm, float Lt, float Rt){

	}
	
	void Vibrate(float Lm, float Rm){

	}

	/// <summary>
	/// A second call while blocking does nothing; the fighter hangs in place with gravity zeroed
	/// until BlockWait restores it after BlockDuration.
	/// </summary>
	public void Block(){
		if(!blocking){
			BlockValues.BlockStunDurationTime = Time.timeSinceLevelLoad + BlockValues.BlockDuration + 7;
			blockEnable = false;
			
			// The integer Random.Range excludes its maximum, so indices run from 0 to Length minus
			// 1; with a single clip the reroll loop is skipped.
			int soundEffectInt = Random.Range(0, BlockSounds.Length);
			while(soundEffectInt == oldBlockSound && BlockSounds.Length > 1)
			{
				soundEffectInt = Random.Range(0, BlockSounds.Length);
			}
			BlockSounds[soundEffectInt].Play();
			oldBlockSound = soundEffectInt;
			
			blocking = true;
			GameObject clone = Instantiate (BlockValues.ShieldPrefab, new Vector3(transform.position.x, transform.position.y,4.2f), Quaternion.identity) as GameObject;
			GameObject clone2 = Instantiate (BlockValues.ShieldUpEffect, new Vector3(transform.position.x, transform.position.y,4), Quaternion.identity) as GameObject;
			GameObject clone3 = Instantiate (BlockValues.ShieldUpEffect, new Vector3(transform.position.x, transform.position.y,4), Quaternion.identity) as GameObject;
			// The shield removes itself after BlockDuration and follows ShieldPosition.
			clone.GetComponent<DieOverTime>().time = BlockValues.BlockDuration;
			clone.GetComponent<ShieldPosScript>().myPos = BlockValues.ShieldPosition;
			charMove.DisableMove();
			controllerComp.movement.gravity = 0;
			controllerComp.movement.maxFallSpeed = 0;
			StartCoroutine (BlockWait (grav, maxFall, BlockValues.BlockDuration));
			StartCoroutine(spawnBlock(clone3, clone2));

			
		}
	}

	/// <summary>
	/// Ignores zero input and any call while already dashing; the dash ends through DashWait after
	/// DashDuration.
	/// </summary>
	public void Dash(Vector2 direction){
		if(!dashing){
			if(direction.magnitude != 0){
				int soundEffectInt = Random.Range(0, DashSounds.Length);
				while(soundEffectInt == oldDashSound && DashSounds.Length > 1)
				{
					soundEffectInt = Random.Range(0, DashSounds.Length);
				}
				DashStart = transform.position;
				DashSounds[soundEffectInt].Play();
				oldDashSound = soundEffectInt;
				Instantiate(DashValues.DashEffect, new Vector3(transform.position.x, transform.position.y,4.2f), Quaternion.identity);
				DashInputMove = new Vector3(direction.x, direction.y, 0).normalized;
				
				gameObject.GetComponent<SpriteAnimationManager>().Play(5);
				// The swapped names end with angle = asin(y / |direction|) in degrees, for example
				// 45 for (1,1); the rotation is negated for leftward input, so (-1,1) rotates by
				// -45.
				float tempX = direction.y;
				float tempY = direction.x;
				Vector2 one = new Vector2(tempY, tempX);
				Vector2 two = new Vector2(0,one.y);
				float angleSkrt =one.magnitude;
				float angleSkrtSec = two.magnitude;
				if(tempX < 0)
				angleSkrtSec*=-1;
				float angle = Mathf.Asin(angleSkrtSec / angleSkrt) * 180/Mathf.PI;
				
				// Straight up or down gives asin of plus or minus 1, so the angle is instead
				// chosen from the facing; up while facing right rotates by -90.
				if(direction.normalized == Vector2.up)
				{
					angle = transform.localScale.x < 0? 90 : -90; 
				}
				if(direction.normalized == -Vector2.up)
				{
					angle = transform.localScale.x < 0? -90 : 90; 
				}
				
				gameObject.transform.Rotate(Vector3.forward, direction.x < 0? -angle : angle);
				gotBlocked = false;
				dashing = true;
				charMove.canMove = false;
				controllerComp.movement.gravity = 0;
				controllerComp.movement.maxFallSpeed = 0;
				StartCoroutine (DashWait(grav, maxFall, DashValues.DashDuration));
			}
		}
	}
	/// <summary>
	/// Ends a dash at once with the same cooldown, effects and sound as DashWait, without its
	/// rumble.
	/// </summary>
	public void StopDashing(){
		dashEnable = false;
		DashValues.DashStunDurationTime = Time.timeSinceLevelLoad + DashValues.DashStunDuration;
		charMove.EnableAllMovement();
		blocking = false;
		dashing = false;
		gameObject.transform.rotation = new Quaternion (0, 0, 0, 0);
		Instantiate(DashValues.DashEffect, new Vector3(transform.position.x, transform.position.y,4.2f), Quaternion.identity);
		charMove.canMove = true;
		GameObject clone3 = Instantiate (BlockValues.BlockUnreadyEffect, transform.position, Quaternion.identity) as GameObject;
		clone3.GetComponent<ShieldPosScript>().myPos = transform;
		clone3.GetComponent<DieOverTime>().time = DashValues.DashStunDuration;
		DashValues.dashEndEFX.Play();
	}
	/// <summary>
	/// Locks out all actions for tauntDuration (2 seconds) through TauntWait; the taunt prefab
	/// comes from the selected avatar and follows this fighter.
	/// </summary>
	public void Taunt()
	{
		CanDo = false;
		taunting = true;
		charMove.DisableAllMovement();
		GetComponent<SpriteAnimationManager>().Stop();
		AvatarManager tempAvas = GetComponent<AvatarManager>();
		tauntAni = Instantiate(tempAvas.avatars[tempAvas.usedAvatar].Taunt, this.transform.position, Quaternion.identity) as GameObject;
		tauntAni.GetComponent<ShieldPosScript>().myPos = transform;
		
		StartCoroutine(TauntAni(tauntAni));
		StartCoroutine(TauntWait());
	}

	public int GetJuggerHits()
	{
		return juggerHits;
	}
	public void JuggerHit()
	{
		juggerHits -= 1;
	}


	/// <summary>
	/// Returns the closest matching object in enemy even when it is out of range; the hit needs a
	/// distance of at most hitRadius.
	/// </summary>
	bool HitTest(out GameObject enemy){
		if(winstate.gameType == WinState.GameType.Tutorial)
		{
			// Tutorial and Soccer leave out "Player", so fighters cannot hit each other there.
			string[] names = {"Enemy" , "Other/Ball"};
			GameObject closestEnemy = Search.ClosestGameObject(transform, names, gameObject);
			if(closestEnemy != null){
				enemy = closestEnemy;
				if(Vector3.Distance(transform.position, closestEnemy.transform.position) <= DashValues.hitRadius){
					return true;
				}else{
					return false;
				}
			}else{
				enemy = null;
				return false;
			}
		}else
		if(winstate.gameType == WinState.GameType.Soccer)
		{
			string[] names = { "Enemy", "Other/Ball" };
			GameObject closestEnemy = Search.ClosestGameObject(transform, names, gameObject);
			if (closestEnemy != null)
			{
				enemy = closestEnemy;
				if (Vector3.Distance(transform.position, closestEnemy.transform.position) <= DashValues.hitRadius)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else {
				enemy = null;
				return false;
			}
		}
		else
		{
			string[] names = { "Player", "Enemy", "Other/Ball" };
			GameObject closestEnemy = Search.ClosestGameObject(transform, names, gameObject);
			if (closestEnemy != null)
			{
				enemy = closestEnemy;
				if (Vector3.Distance(transform.position, closestEnemy.transform.position) <= DashValues.hitRadius)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else {
				enemy = null;
				return false;
			}
		}
	}
	/// <summary>
	/// Shows the dash hit radius in the editor.
	/// </summary>
	void OnDrawGizmos(){
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, DashValues.hitRadius);
	}


	/// <summary>
	/// Cancels a taunt, counts the death, runs game-type cleanup, then reports to WinState and
	/// deactivates the fighter.
	/// </summary>
	public void Kill(){
		if(taunting)
		{
			Destroy(tauntAni);
			GetComponent<SpriteAnimationManager>().Play(1);
			tauntAni = null;
			taunting = false;
		}
		deaths++;
		Instantiate(DeathAnimation, transform.position, Quaternion.identity);
		if(winstate.gameType == WinState.GameType.HeadHunter)
		{
			// Drops one crystal more than carried, for example 4 when holding 3; the integer
			// ranges give x from -3 to 2, y from 5 to 8 and impulse strength from 90 to 149.
			for(int i = 0; i < crystals+1; i++)
			{
				GameObject tempObject = Instantiate(CrystalPrefab, new Vector3(transform.position.x,transform.position.y + 3, transform.position.z), Quaternion.identity) as GameObject;
				tempObject.GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-3,3), Random.Range(5, 9), 0).normalized * Random.Range(90, 150), ForceMode.Impulse);
				GameObject.Find("Border").GetComponent<Border>().IncreaseArray(tempObject);
			}
			crystals = 0;
		}
		else if(winstate.gameType == WinState.GameType.KOTH)
		{
			if(capturingKOTH || KOTHContested)
			{
				Search.ClosestGameObject(transform, "Hill").GetComponent<KOTHScript>().RemovePlayerDirectly(GetComponent<Collider>());
				ExitKOTH();
			}
		}
		else if (winstate.gameType == WinState.GameType.Juggernaut)
		{
			team = 0;
		}
	
		// Deactivated, not destroyed, so ReSpawn can turn them back on.
		for(int i = 0; i < ThingsToDestroyOnDeath.Count; i++)
		{
			ThingsToDestroyOnDeath[i].SetActive(false);
														
		}
		Hashtable args  = new Hashtable();
		args.Add("amount", new Vector3(0, 1,0) * CameraShakeAmount);
		args.Add("isLocal", true);
		args.Add("time", CameraShakeTime);
		
		iTween.ShakePosition(Camera.main.gameObject, args);



		winstate.RemovePlayer(assignedPLayer - 1);
		gameObject.GetComponent<CharacterMoveScript2D>().EnableAllMovement();
		// Flags are reset before deactivation because Unity stops this object's coroutines once it
		// is inactive, so DashWait and BlockWait would never clear them.
		EnableAllFeatures();
		transform.rotation = Quaternion.identity;
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Hides the fighter without counting a death or notifying WinState.
	/// </summary>
	public void DisablePlayer()
	{
		
		for(int i = 0; i < ThingsToDestroyOnDeath.Count; i++)
		{
			ThingsToDestroyOnDeath[i].SetActive(false);
		}
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Restores Juggernaut hits and reactivates the fighter and its attached objects; position is
	/// not changed here.
	/// </summary>
	public void ReSpawn()
	{
		juggerHits = 10;

		for(int i = 0; i < ThingsToDestroyOnDeath.Count; i++)
		{
			ThingsToDestroyOnDeath[i].SetActive(true);
			
		}
		this.gameObject.SetActive(true);
	}

	public bool isDashing()
	{
		return dashing;
	}
	public bool isBlocking()
	{
		return blocking;
	}
	/// <summary>
	/// True once any dash has set a direction.
	/// </summary>
	public bool IsMoving()
	{
		if(DashInputMove != Vector3.zero)
			return true;
		return false;
	}
	public bool IsJumping(){
		return charMove.IsJumping();
		}
	public void DisableMovement(){
		CanDo = false;
	}
	public void EnableMovement(){
		CanDo = true;
	}

	/// <summary>
	/// Clears every action lock and in-progress state at once.
	/// </summary>
	public void EnableAllFeatures(){
		CanDo = true;
		dashing = false;
		blocking = false;
		gotBlocked = false;
		dashEnable = true;
		blockEnable = true;
	}

	public void EnterKOTH()
	{
		capturingKOTH = true;
		KOTHContested = false;
	}
	public void PauseKOTH()
	{
		KOTHContested = true;
		if(winstate.gameType == WinState.GameType.KOTH)
		{
			hover.ChangeText(string.Empty);
		}
	}
	/// <summary>
	/// Also allows HeadHunter crystals to be banked again on the next entry.
	/// </summary>
	public void ExitKOTH()
	{
		capturingKOTH = false;
		KOTHContested = false;
		
		capturedHeadHunterHill = false;

		if(winstate.gameType == WinState.GameType.KOTH)
		{
			hover.ChangeText(string.Empty);
		}
	}
	public void ResetKOTHTime()
	{
		KOTHTimeRemaining = KOTHTimeNeeded;
	} 

	public void IncreaseCrystals(){
		crystals++;
	}
	
	
	/// <summary>
	/// Only the number recorded by the last Start is valid; any other number throws.
	/// </summary>
	public static GameObject GetPlayer(int playerNumber)
	{
		if(playerNumber == staticplayerNumber)
		{
			return myGameObject;
		}
		else
		{
			throw new System.Exception("Wrong playerNumber. Either it is out of index, or the player does not exist");
		}
	}

	IEnumerator TauntWait(){
		yield return new WaitForSeconds(tauntDuration);
		CanDo = true;
		taunting = false;
		charMove.EnableAllMovement();
		GetComponent<SpriteAnimationManager>().Play(1);
	}
	IEnumerator TauntAni(GameObject other){
		yield return new WaitForEndOfFrame();
		other.transform.localScale = new Vector3(transform.localScale.x < 0? -1 : 1,1, 1);
	}
	
	/// <summary>
	/// Ends a dash after its duration and starts the dash cooldown; the follower effect lasts
	/// DashStunDuration to show that dash is not ready.
	/// </summary>
	IEnumerator DashWait(float gravity, float maxFallSpeed, float duration){
		yield return new WaitForSeconds(duration);
		dashEnable = false;
		DashValues.DashStunDurationTime = Time.timeSinceLevelLoad + DashValues.DashStunDuration;
		charMove.EnableAllMovement();
		blocking = false;
		dashing = false;
		gameObject.transform.rotation = new Quaternion (0, 0, 0, 0);
		Instantiate(DashValues.DashEffect, new Vector3(transform.position.x, transform.position.y,4.2f), Quaternion.identity);
		charMove.canMove = true;
		GameObject clone3 = Instantiate (BlockValues.BlockUnreadyEffect, transform.position, Quaternion.identity) as GameObject;
		clone3.GetComponent<ShieldPosScript>().myPos = transform;
		clone3.GetComponent<DieOverTime>().time = DashValues.DashStunDuration;
		DashValues.dashEndEFX.Play();
		Vibrate(0,.5f,0,0);
		StartCoroutine(ResetRumble(0.1f));
	}
	/// <summary>
	/// Ends a block or bash-back; it restores fall speed and gravity scaled by
	/// Global.gameMods.gravity, starts a fresh dash deadline and begins the block cooldown.
	/// </summary>
	IEnumerator BlockWait(float gravity, float maxFallSpeed, float duration){
		yield return new WaitForSeconds(duration);
		dashEnable = true;
		blockEnable = false;
		
		DashValues.DashStunDurationTime = Time.timeSinceLevelLoad + DashValues.DashStunDuration;
		controllerComp.movement.maxFallSpeed = maxFallSpeed;
		controllerComp.movement.gravity = gravity * Global.gameMods.gravity;
		blocking = false;
		charMove.canMove = true;
		BlockValues.BlockStunDurationTime = Time.timeSinceLevelLoad + BlockValues.BlockStunDuration;
		Vibrate(.5f,0,0,0);
		StartCoroutine(ResetRumble(0.1f));
	}

	/// <summary>
	/// Waits for the end of the frame, then points one shield effect the fighter's way and mirrors
	/// the other.
	/// </summary>
	IEnumerator spawnBlock(GameObject Ani, GameObject Ani2){
		yield return new WaitForEndOfFrame();
		Ani.transform.localScale = new Vector3(transform.localScale.x, 1, 1);
		Ani2.transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
	}
	
	/// <summary>
	/// Sends a zero vibration after the delay to stop any rumble started earlier.
	/// </summary>
	public IEnumerator ResetRumble(float time){
		yield return new WaitForSeconds(time);
		Vibrate(0,0,0,0);
	}
}
