/*
 * Runs a lane-based runner character: FixedUpdate applies gravity, eases speed toward a target,
 * counts down the dash, danger, slide, magnet and energy timers, and turns speed into distance,
 * while Update slides the character toward its lane, drives the run animation, integrates vertical
 * velocity and copies m_Position onto the transform. Input methods (TryJump, TryDash,
 * TrySlideOrPiledrive, ChangeTrack) and collision callbacks (Ground, HitObstacle, MakeFall, Kill)
 * change the shared timers and flags that both loops read. The chaser and GUI observers set
 * through RegisterObserver are called from most of these paths, and SetActiveAvatar must run
 * before StartRunning, Spawn or PlaceInRoom, because those use m_VisualRep and m_ActiveAvatar.
 * After Kill, a DieFrom method picks a per-frame delegate that Update calls until IsDead reports
 * true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Player : MonoBehaviour, ISubject
{
	/// <summary>
	/// Lane indices: ChangeTrack clamps m_CurrentTrack to the range TRACK_0..TRACK_2, and
	/// ResetStatus puts the player back on DEFAULT_TRACK.
	/// </summary>
	private const int TRACK_0 = 0;
	private const int DEFAULT_TRACK = 1;
	private const int TRACK_2 = 2;

	private bool m_IsGrounded;
	private bool m_IsDying;
	private bool m_IsDead;
	private bool m_IsUsingKite;
	private bool m_IsWallRunning;
	private bool m_Paused;
	private bool m_CanWallRun;
	private bool m_PileDrived;
	private bool m_Indoor;
	/// <summary>
	/// Forward speed, eased toward m_TargetSpeed in UpdateSpeed; it is scaled down by jumps, hits,
	/// leaving the kite and pile-drive landings.
	/// </summary>
	private float m_CurrentSpeed;
	/// <summary>
	/// The dash, slide, magnet and danger timers are seconds remaining, and a value above zero
	/// means the state is active.
	/// </summary>
	private float m_DashTime;
	private float m_YVel;
	private float m_TargetSpeed;
	/// <summary>
	/// While above zero, speed is frozen, and jumps, track changes and the run update are blocked;
	/// Ground sets it to 0.2 after a pile-drive landing.
	/// </summary>
	private float m_RunPause;
	private float m_Energy;
	private float m_DangerTime;
	private float m_SlideTime;
	private float m_MagnetTime;
	/// <summary>
	/// Ground height found by raycast, where the body stops falling during the crash and caught
	/// death sequences.
	/// </summary>
	private float m_CrashFallingLandAt;
	private float m_SpeedBeforePause;
	private float m_DistanceTravelled;
	/// <summary>
	/// Meters left until the next +3 combo bonus; with a value of zero or less the bonus is off,
	/// because FixedUpdate only counts down positive values.
	/// </summary>
	private float m_ComboAddedDistance;
	/// <summary>
	/// Meters left until energy is refilled to full, counted down the same way as
	/// m_ComboAddedDistance.
	/// </summary>
	private float m_FullEnergyDistance;
	/// <summary>
	/// Seconds after Kill before IsDead can report true, set by each DieFrom method.
	/// </summary>
	private float m_DeathCountDown;
	private int m_MoneyCollected;
	/// <summary>
	/// Reset to 0 by Ground; TryJump gives normal jumps while it is below 2 and a kite jump after
	/// that.
	/// </summary>
	private int m_numJumpsSinceGroundedLast;
	private Vector3 m_Position;

	public AudioClip m_JumpSound;
	public AudioClip m_ScreamSound;
	public AudioClip m_RunSound;
	public AudioClip m_HitObstacleSound;
	public AudioClip m_LaneFailSound;
	public AudioClip m_DashSound;
	public AudioClip m_KiteUpSound;
	public AudioClip m_KiteDownSound;
	public AudioClip m_KiteFloatSound;
	public AudioClip m_SpawnSound;
	public AudioClip m_GroundSound;
	public AudioClip m_StrafeSound;
	public AudioClip m_PileDriveSound;
	public AudioClip m_PileDriveGroundSound;
	public AudioClip m_SlideSound;
	public AudioClip m_PlayerCaughtSound;
	public AudioClip m_CopLaughingSound;
	public AudioClip m_SirensSound;
	public AudioClip m_FailedDashAndPileDriveSound;

	/// <summary>
	/// Per-frame death handler assigned by DieFromPolice, DieFromFall or DieFromCrash and called by
	/// Update while m_IsDying is set.
	/// </summary>
	private KillerDelegate m_WhenToRestartDelegate;
	/// <summary>
	/// Obstacle hits allowed during a chase before lethal mode begins, refilled from the avatar by
	/// SetActiveAvatar, ResetStatus and RemovePolice.
	/// </summary>
	private int m_ExtraTimesCanHitObstaclesBeforeLethalDangerTime;

	private Transform m_GameCam;
	private Transform m_DeathCam;
	private Transform m_KiteCam;
	private Transform m_SlideCam;
	private Transform m_RoomCam;
	private Transform m_WindowCam;
	private Transform m_PoliceCaughtCam;
	private Transform m_PoliceLaughCam;
	private Transform m_IndoorCam;

	private Transform m_OnCrashEffects;
	private Transform m_OnDashEffects;
	private Transform m_OnLandEffects;
	private Transform m_OnPileDriveLandEffects;
	private Transform m_OnRunEffects;
	private Transform m_OnDashAvailableEffects;
	private Transform m_OnMagnetActiveEffects;

	private Animation m_CameraAnimation;
	public LayerMask m_PlatformLayerMask;

	private IChaserPlayerObserver m_ChasePlayerObserver;
	private IGUIPlayerObserver m_GUIPlayerObserver;

	private GameObject m_VisualRep;
	private PlayerAvatar m_ActiveAvatar;

	private AudioSource m_RunAudioSource;
	private AudioSource m_SirensAudioSource;
	private AudioSource m_OneShotAudioSource;

	/// <summary>
	/// Every clip name is built from this prefix; for avatar type X, "CH_" + "X" + "=" + "Run"
	/// gives "CH_X=Run".
	/// </summary>
	private string m_AnimationPrefix;
	private bool m_CheckedStuffAfterDying;
	/// <summary>
	/// Base start sizes of the pile-drive landing particles, captured once in Awake;
	/// m_PileDriveParticleSizesToUse holds the scaled copy.
	/// </summary>
	private List<float> m_PileDriveParticleSizes;

	private int m_TotalDestroyed;
	private int m_TotalDrinks;
	private int m_TotalFlown;
	private int m_TotalDashed;
	private int m_TotalAirDashed;
	private int m_TotalMagnets;
	private int m_TotalSlides;
	private int m_TotalJumped;
	private int m_TotalDoubleJumped;
	private int m_TotalPileDrivedObjects;
	private int m_TotalPileDrives;
	private int m_TotalEvaded;
	private int m_ScoreReached;
	private int m_ComboReached;
	private int m_TotalDestroyedInDash;

	private ShadowController m_ShadowController;
	private bool m_MovingTowardsTrack;
	/// <summary>
	/// Makes UpdateRunning cross-fade back to Run only once after each interruption.
	/// </summary>
	private bool returnedToRun;
	/// <summary>
	/// When set, the next obstacle hit during a chase ends in capture rather than another tumble.
	/// </summary>
	private bool m_LethalDangerMode;
	private bool m_KnockedBack;
	/// <summary>
	/// Stays true through the room intro until FixedUpdate sees the Run clip playing.
	/// </summary>
	private bool m_IsWaitingToStart = true;
	private int m_Combo = 1;
	private int m_CurrentTrack = DEFAULT_TRACK;
	private int m_PreviousTrack = DEFAULT_TRACK;

	private IList<IPlayerObserver> m_PlayerObservers = new List<IPlayerObserver>();
	/// <summary>
	/// Indexed by (int)AvatarType; Awake sizes it to the enum and fills only the slots of avatars
	/// found as child components, leaving the others null.
	/// </summary>
	private List<PlayerAvatar> m_Avataretards = new List<PlayerAvatar>();
	private List<float> m_PileDriveParticleSizesToUse = new List<float>();

	/// <summary>
	/// Keeps the chaser and GUI observers in their own fields, where a later one of the same kind
	/// replaces the earlier, and also appends every observer to the general list.
	/// </summary>
	void ISubject.RegisterObserver( IObserver a_Observer )
	{
		if (a_Observer is IChaserPlayerObserver) {
			m_ChasePlayerObserver = a_Observer as IChaserPlayerObserver;
		}
		else if (a_Observer is IGUIPlayerObserver) {
			m_GUIPlayerObserver = a_Observer as IGUIPlayerObserver;
		}
		m_PlayerObservers.Add(a_Observer as IPlayerObserver);
	}
	
	public PlayerAvatar ActiveAvatar 
	{
		get {return m_ActiveAvatar;}
	}
	public List<PlayerAvatar> Avatars
	{
		get {return m_Avataretards;}
	}
	
	/// <summary>
	/// On first access, finds the scene's Player and caches it in a static field for later calls.
	/// </summary>
	public static ISubject SubjectInstance
	{
		get
		{
			if(m_SubjectInstance == null)
			{
				m_SubjectInstance = FindObjectOfType(typeof(Player)) as ISubject;
			}
			return m_SubjectInstance;
		}
	}
	private static ISubject m_SubjectInstance = null;

	private void Awake()
	{
		// Sources are told apart by the clip assigned to them: the run and siren clips get their
		// own fields, and any other source becomes the one-shot source, the last one winning if
		// there are several.
		AudioSource[] audios = gameObject.GetComponents<AudioSource>();

		foreach (AudioSource audio in audios)
		{
			if (audio.clip == m_RunSound)
			{
				m_RunAudioSource = audio;
			}
			else if (audio.clip == m_SirensSound)
			{
				m_SirensAudioSource = audio;				
			}
			else
			{
				m_OneShotAudioSource = audio;
			}
		}

		// Cameras and effects are found by fixed child paths, so renaming the hierarchy leaves
		// these fields null.
		m_GameCam = transform.Find("CameraShaker/CameraLocator/GameCam");
		m_DeathCam = transform.Find("CameraShaker/CameraLocator/DeathCam");
		m_KiteCam = transform.Find("CameraShaker/CameraLocator/KiteCam");
		m_SlideCam = transform.Find("CameraShaker/CameraLocator/SlideCam");
		m_RoomCam = transform.Find("CameraShaker/CameraLocator/RoomCam");
		m_WindowCam = transform.Find("CameraShaker/CameraLocator/WindowCam");
		
		m_PoliceCaughtCam = transform.Find("CameraShaker/CameraLocator/PoliceCaughtCam");
		m_PoliceLaughCam = transform.Find("CameraShaker/CameraLocator/PoliceLaughCam");
		m_IndoorCam = transform.Find("CameraShaker/CameraLocator/IndoorCam");

		m_OnCrashEffects = transform.Find("_FX/OnCrashEffects");
		m_OnDashEffects = transform.Find("_FX/OnDashEffects");
		m_OnLandEffects = transform.Find("_FX/OnLandEffects");
		m_OnPileDriveLandEffects = transform.Find("_FX/OnPileDriveLandEffects");
		m_OnRunEffects = transform.Find("_FX/OnRunEffects");
		m_OnDashAvailableEffects = transform.Find("_FX/OnDashAvailableEffects");
		m_OnMagnetActiveEffects = transform.Find("_FX/OnMagnetActiveEffects");

		// Captured before any scaling so that UpdatePileDriveSizes always scales from the base
		// sizes.
		m_PileDriveParticleSizes = Helper.GetStartSizesOnAllParticles(m_OnPileDriveLandEffects);

		m_CameraAnimation = Helper.FindChildTransformIncludeInactive(gameObject, "CameraShaker").animation;
		m_ShadowController = GetComponentInChildren<ShadowController>();

		// One null slot per enum name lets the next loop store each avatar at its own type index.
		for (int i = 0; i < Enum.GetNames(typeof(PlayerAvataretards)).Length; ++i)
		{
			m_Avataretards.Add(null);
		}	
		foreach (PlayerAvatar avatar in gameObject.GetComponentsInChildren<PlayerAvatar>())
		{
			m_Avataretards[(int)avatar.AvatarType] = avatar;
		}	

	}
	
	/// <summary>
	/// Templates are loaded first, then the handlers load their current objectives and
	/// achievements.
	/// </summary>
	public void Init()
	{
		ObjectiveTemplateLoader.LoadObjectiveTemplates();
		AchievementTemplateLoader.LoadAchievementTemplates();
		
		ObjectiveHandler.Instance.LoadCurrentObjectives();
		AchievementHandler.Instance.LoadCurrentAchievement();
	}

	/// <summary>
	/// Scales each base size by 1 + 0.7 × (SmashRadius + avatar ExtraPiledriveRadius); for example,
	/// a base of 2 with a radius sum of 1 gives 2 + 2 × 0.7 = 3.4. FixedUpdate calls it when the
	/// run begins.
	/// </summary>
	private void UpdatePileDriveSizes()
	{
		m_PileDriveParticleSizesToUse.Clear();
		for (int i = 0; i < m_PileDriveParticleSizes.Count; ++i)
		{
			m_PileDriveParticleSizesToUse.Add(m_PileDriveParticleSizes[i] + m_PileDriveParticleSizes[i] * ((Game.Instance.PlayerStats.SmashRadius + m_ActiveAvatar.ExtraPiledriveRadius) * 0.7f));
		}
	}

	public List<PlayerAvatar> GetAvatars()
	{
		return m_Avataretards;
	}

	/// <summary>
	/// Does nothing if this avatar type is already active. Otherwise the kite is deinitialised and
	/// the old model destroyed, the new prefab is loaded from Resources, placed at the player's
	/// pose and parented to it, the per-avatar counters and the clip prefix are taken over, and the
	/// kite is set up on the new model.
	/// </summary>
	public void SetActiveAvatar(int anAvatarIndex)
	{
		if (m_ActiveAvatar != null && (int)m_ActiveAvatar.AvatarType == anAvatarIndex)
			return;

		m_ActiveAvatar = m_Avataretards[anAvatarIndex];
		
		if(m_VisualRep)
		{
			PowerUpKite.Init(false);
			GameObject.Destroy(m_VisualRep);
		}
		
		m_VisualRep = GameObject.Instantiate(Resources.Load(m_ActiveAvatar.ResourcePath)) as GameObject;
		m_VisualRep.transform.position = transform.position;
		m_VisualRep.transform.rotation = transform.rotation;
		m_VisualRep.transform.parent = transform;
		
		m_ExtraTimesCanHitObstaclesBeforeLethalDangerTime = m_ActiveAvatar.ExtraHitsBeforeLethalDangerTime;
		m_ComboAddedDistance = m_ActiveAvatar.ThreeExtraComboPointPerMeters;
		m_FullEnergyDistance = m_ActiveAvatar.FullEnergyPerMeters;
		
		m_AnimationPrefix = "CH_" + m_ActiveAvatar.AvatarType.ToString() + "=";
		
		PowerUpKite.Init (true, m_VisualRep, m_ActiveAvatar.KiteOffset);
		m_VisualRep.animation.Play (m_AnimationPrefix + "RoomIntroLoop");
	}

	public void StartRunning()
	{		
		// Run is queued behind the intro, and FixedUpdate leaves the waiting state when that
		// queued Run starts playing.
		m_VisualRep.animation.CrossFade (m_AnimationPrefix + "RoomIntro");
		m_VisualRep.animation.CrossFadeQueued (m_AnimationPrefix + "Run");

		m_GUIPlayerObserver.SetCurrentEnergy( m_Energy / Game.Instance.GameConstants.BaseEnergy, m_Energy, true );
		
		// Same starting combo rule as ResetStatus.
		m_Combo = SavedStuff.Instance.StartWith10Combo ? 10 : 1;
		
		m_GUIPlayerObserver.SetCombo(m_Combo);
	}

    private void FixedUpdate()
    {
		// Nothing advances while dying or paused; the death sequence runs in Update instead.
		if(m_IsDying || m_Paused)
		{
			return;
		}
		
		if (m_IsWaitingToStart)
		{
			if (!m_VisualRep)
				return;

			// The Run clip starting marks the end of the intro: particle sizes are scaled for the
			// current upgrades, and the camera moves through the window view to the game view.
			if (m_VisualRep.animation.IsPlaying (m_AnimationPrefix + "Run"))
			{
				UpdatePileDriveSizes();
				MainCameraBehaviour.Instance.SetFovInterpolation(60.0f);
				MainCameraBehaviour.Instance.StartInterpolation(m_WindowCam);
				MainCameraBehaviour.Instance.QueueInterpolation(m_GameCam);
				m_IsWaitingToStart = false;
				PlayserviceAndGamecenterHandler.IncrementAchievement(ExternalAchievementTypes.FUKREYFAN);
			}			
			return;
		}		
		
		// Gravity is skipped while dashing, which together with Dash zeroing m_YVel keeps the dash
		// at a constant height.
		if(!IsGrounded () && !IsDashing())
		{
			AffectVelocityByGravity(Game.Instance.GameConstants.Gravity * Time.fixedDeltaTime);
		}
		
		UpdateSpeed ();
		UpdateTimers ();
	
		// Speed converted to meters with a factor of 0.525; for example, speed 20 at a 0.02 s step
		// adds 0.21 m.
		float distanceDiffInMeters = GetSpeed () * Time.fixedDeltaTime * 0.525f;
		m_DistanceTravelled += distanceDiffInMeters;

		if(m_ComboAddedDistance > 0)
		{
			m_ComboAddedDistance -= distanceDiffInMeters;
			// Any overshoot below zero is dropped when the counter is refilled from the avatar.
			if(m_ComboAddedDistance <= 0f)
			{
				AddComboPoint(3);
				m_ComboAddedDistance = m_ActiveAvatar.ThreeExtraComboPointPerMeters;
			}
		}
		
		if(m_FullEnergyDistance > 0)
		{
			m_FullEnergyDistance -= distanceDiffInMeters;
			if(m_FullEnergyDistance <= 0f)
			{
				// Passing 100 with counts false always refills to the cap without adding combo or
				// a drink count.
				GiveEnergy (100.0f, false);
				m_FullEnergyDistance = m_ActiveAvatar.FullEnergyPerMeters;
			}
		}
	}

    private void Update()
    {
		if (m_IsWaitingToStart || m_Paused)
			return;
	
        if (m_IsDying)
        {
            // While dying, the death timer counts down and the chosen death delegate moves the
            // body; the run totals are sent to objectives only once.
            m_DeathCountDown -= Time.deltaTime;
            m_WhenToRestartDelegate();

			if (!m_CheckedStuffAfterDying)
			{
				CheckObjectivesAndAchievements();
				m_CheckedStuffAfterDying = true;
			}
            return;
        }
        
        // Lane movement has priority: while the player is still sliding sideways, the run update
        // is skipped.
        m_MovingTowardsTrack = MoveTowardsTrack();
		
		if (!m_MovingTowardsTrack)
		{
			// Reaching the lane ends a knock-back, which lets ChangeTrack accept input again.
			m_KnockedBack = false;
		}
		
        // The run loop and animation are driven only when running steadily on the ground; every
        // other state clears returnedToRun so that Run is faded in again later.
        if (!m_MovingTowardsTrack && m_IsGrounded && !IsSliding() && m_RunPause <= 0f && !IsDashing())
        {
            UpdateRunning();
        }
		else
		{
			returnedToRun = false;
		}
		
        // Update y pos with velocity.
        m_Position.y += m_YVel * Time.deltaTime;
        
        UpdatePosition();

      	m_GUIPlayerObserver.SetDistanceTravelled((int)m_DistanceTravelled);
    }
    
    public bool IsWaitingToStart()
    {
		return m_IsWaitingToStart;
	}

	/// <summary>
	/// Sends this run's totals to every current objective and to every achievement not yet fully
	/// completed; only objectives also get score and peak combo. Update calls it once per death,
	/// after Kill has set m_ScoreReached.
	/// </summary>
	private void CheckObjectivesAndAchievements()
	{
		IObjectivePlayerObserver[] obs = ObjectiveHandler.Instance.CurrentObjectives;
		for (int i = 0; i < obs.Length; ++i)
		{
			obs[i].DistanceRan((int)m_DistanceTravelled);
			obs[i].RupexCollected(m_MoneyCollected);
			obs[i].TimesDestroyed(m_TotalDestroyed);
			obs[i].TimesPileDrivedObject(m_TotalPileDrivedObjects);
			obs[i].TimesDived(m_TotalPileDrives);
			obs[i].TimesDashed(m_TotalDashed);
			obs[i].TimesJumped(m_TotalJumped);
			obs[i].TimesAirDashed(m_TotalAirDashed);
			obs[i].TimesEvaded(m_TotalEvaded);
			obs[i].TimesSlided(m_TotalSlides);
			obs[i].TimesUsed(m_TotalMagnets, "Magnet");
			obs[i].TimesUsed(m_TotalDrinks, "EnergyDrink");
			obs[i].ScoreReached(m_ScoreReached);
			obs[i].ComboReached(m_ComboReached);
		}		
		
		List<IAchievementPlayerObserver> achvs = AchievementHandler.Instance.CurrentAchievements;

		for (int i = 0; i < achvs.Count; ++i)
		{
			if (achvs[i].IsFullyCompleted())
				continue;

			achvs[i].DistanceRan((int)m_DistanceTravelled);
			achvs[i].RupexCollected(m_MoneyCollected);
			achvs[i].TimesDestroyed(m_TotalDestroyed);
			achvs[i].TimesPileDrivedObject(m_TotalPileDrivedObjects);
			achvs[i].TimesDived(m_TotalPileDrives);
			achvs[i].TimesDashed(m_TotalDashed);
			achvs[i].TimesAirDashed(m_TotalAirDashed);
			achvs[i].TimesJumped(m_TotalJumped);
			achvs[i].TimesEvaded(m_TotalEvaded);
			achvs[i].TimesSlided(m_TotalSlides);
			achvs[i].TimesUsed(m_TotalMagnets, "Magnet");
			achvs[i].TimesUsed(m_TotalDrinks, "EnergyDrink");
		}		
	}

	public void CheckForCompletedAchievementsAndStuff()
	{
		ObjectiveHandler.Instance.CheckForCompletedObjectives();
		AchievementHandler.Instance.CheckForCompletedAchievement();
	}

	/// <summary>
	/// Halves any remaining dash time, then flips the indoor state: going indoors slows time to
	/// 0.85 and snaps to the indoor camera, and going outdoors restores normal time and moves back
	/// to the game camera.
	/// </summary>
	public void ToggleIndoor()
	{
		if (IsDashing())
			m_DashTime *= 0.5f;

		m_Indoor = !m_Indoor;

		if (m_Indoor)
		{
			Time.timeScale = 0.85f;
			MainCameraBehaviour.Instance.MoveImmediate(m_IndoorCam, 90.0f);
			PlayserviceAndGamecenterHandler.IncrementAchievement(ExternalAchievementTypes.ANYBODYHOME);
		}
		else
		{
			Time.timeScale = 1f;
			MainCameraBehaviour.Instance.StartInterpolation(m_GameCam);
			MainCameraBehaviour.Instance.SetFovInterpolation(60.0f);
		}
	}

    public float GetDistanceTravelled()
    {
		return m_DistanceTravelled;
	}
	
	/// <summary>
	/// Moves z toward the current lane's z by at most PlayerTrackChangeSpeed × deltaTime per call,
	/// so a speed of 10 at 0.016 s moves 0.16 units. Returns true while the lane has not yet been
	/// reached.
	/// </summary>
	private bool MoveTowardsTrack()
	{
		if(!Mathf.Approximately(m_Position.z, Game.Instance.GetTrackZ(m_CurrentTrack)))
		{
			m_Position.z = Mathf.MoveTowards(
				m_Position.z, 
				Game.Instance.GetTrackZ(m_CurrentTrack), 
				Game.Instance.GameConstants.PlayerTrackChangeSpeed * Time.deltaTime);
			return true;
		}
		return false;
	}
	
	public bool IsIndoors()
	{
		return m_Indoor;
	}

    private void InstantlyMoveToTrack()
    {
        // Snaps z straight to the lane and writes the position, with no easing.
        m_Position.z = Game.Instance.GetTrackZ(m_CurrentTrack);
        UpdatePosition();
    }
    
    private void UpdateTimers()
    {
        // Each timer counts down by the fixed step; the magnet ends and its effect stops when its
        // time crosses zero.
        UpdateDash ();
    	UpdateDanger();
        UpdateSliding();
		UpdateEnergy();
		
		if(m_MagnetTime > 0.0f)
		{
			m_MagnetTime -= Time.fixedDeltaTime;
			if(m_MagnetTime <= 0.0f)
			{
				StopMagnet();
			}
		}
   }
    
    private void UpdateSliding()
    {
		if(IsSliding ())
		{
            m_SlideTime -= Time.fixedDeltaTime;
			
			// Re-checked after the decrement so that the camera is restored on the step the slide
			// ends, unless the player is indoors.
			if(!IsSliding () && !m_Indoor)
			{
				MainCameraBehaviour.Instance.StartInterpolation(m_GameCam);
			}
		}
	}
	
	private void UpdateDanger()
	{
		// When the chase timer runs out, EvadedPolice clears it, so on that step the GUI receives
		// 0.
		if(BeingChased())
		{
			m_DangerTime -= Time.fixedDeltaTime;
			if(m_DangerTime <= 0.0f)
			{
				EvadedPolice();
			}
			
			m_GUIPlayerObserver.SetDangerTime (m_DangerTime / Game.Instance.GameConstants.BaseDangerTime);
		}
	}
 
	private void UpdateDash()
	{
		if(IsDashing())
		{			
			// Expiry calls StopDash(true), because m_DashTime is already at or below zero and the
			// normal call would return early.
			m_DashTime -= Time.fixedDeltaTime;
			if(!IsDashing())
			{
				StopDash(true);
			}
		}
	}
	
	private void UpdateEnergy()
	{
		// Avatars with zero regeneration skip this. Energy is capped at BaseEnergy, so
		// GiveEnergy's exact equality test for full energy can match.
		if(m_ActiveAvatar.RegeneratedEnergyPerSecond != 0.0f)
		{
			m_Energy += m_ActiveAvatar.RegeneratedEnergyPerSecond * Time.fixedDeltaTime;
			m_Energy = Math.Min (m_Energy, Game.Instance.GameConstants.BaseEnergy);
			
			m_GUIPlayerObserver.SetCurrentEnergy( m_Energy / Game.Instance.GameConstants.BaseEnergy, m_Energy, false );
		}
	}
    
    private void UpdateSpeed()
    {
		// The target is the game speed plus the dash bonus, or the kite bonus if not dashing; the
		// dash bonus wins when both apply.
		m_TargetSpeed = Game.Instance.CurrentSpeed
						+ (m_DashTime > 0.0f ? Game.Instance.GameConstants.DashExtraSpeed : m_IsUsingKite ? Game.Instance.GameConstants.KiteExtraSpeed : 0.0f);
		
		if (m_RunPause <= 0.0f)
		{
			// The step rate is acceleration × 0.3 while tumbling, plus 100 while dashing or just
			// after a dash, so speed falls back quickly; for example, an acceleration of 10 while
			// dashing at 0.02 s allows (10 + 100) × 0.02 = 2.2 per step.
			m_CurrentSpeed = Mathf.MoveTowards(
				m_CurrentSpeed, 
				m_TargetSpeed, 
				(Game.Instance.GameConstants.PlayerAcceleration * (IsTumbling () ? 0.3f : 1.0f) + (IsOrJustWasDashing () ? 100.0f : 0.0f)) * Time.fixedDeltaTime);	
					
		}
		else
		{
			// During a run pause speed is held, and the pause counts down instead.
			m_RunPause -= Time.fixedDeltaTime;
		}
    }
    
    private void AffectVelocityByGravity(float a_Gravity)
    {
        // While kiting, gravity is scaled by KiteGravity minus the avatar's ExtraFloatability,
        // floored at 0.025; for example, 0.2 − 0.5 gives the floor of 0.025.
        m_YVel += a_Gravity * (m_IsUsingKite ? Mathf.Max(0.025f, Game.Instance.PlayerStats.KiteGravity - m_ActiveAvatar.ExtraFloatability) : 1.0f);
    }

	private void StopRunSound()
	{
		m_RunAudioSource.Stop();
	}

	public void Pause()
	{
		m_RunAudioSource.Stop();
		// The sirens source loops only in lethal danger mode, so that is the only case it is
		// stopped and later restarted.
		if (m_LethalDangerMode)
		{
			m_SirensAudioSource.Stop();
		}

		// Speed is saved and zeroed, and FixedUpdate and Update both return early while m_Paused
		// is set.
		m_SpeedBeforePause = m_CurrentSpeed;
		m_Paused = true;
		m_VisualRep.animation.enabled = false;
		m_CurrentSpeed = 0.0f;
	}

	public void Unpause()
	{
		// Does nothing unless paused. The run source is restarted when grounded and not dashing,
		// or when kiting, because kiting plays the float sound through the run source.
		if (!m_Paused)
			return;

		if ((m_IsGrounded && !IsDashing()) || m_IsUsingKite)
		{
			SfxManager.PlaySfx(m_RunAudioSource);
		}
		
		if (m_LethalDangerMode)
		{
			SfxManager.PlaySfx(m_SirensAudioSource);
		}

		m_CurrentSpeed = m_SpeedBeforePause;
		m_Paused = false;
		m_VisualRep.animation.enabled = true;
	}
	
	/// <summary>
	/// Puts the character back in the room intro: particles are cleared, the chaser is deactivated,
	/// and the waiting state is set again so that StartRunning can start a new run.
	/// </summary>
	public void PlaceInRoom(Vector3 aPosition)
	{
		m_Position = aPosition;
		UpdatePosition();
		m_VisualRep.animation.Play(m_AnimationPrefix + "RoomIntroLoop");	
		Helper.RemoveAllParticlesOnComponent(transform);
		MainCameraBehaviour.Instance.MoveImmediate(m_RoomCam, 80.0f);
		m_ChasePlayerObserver.DeactivateChaser();
		m_IsWaitingToStart = true;
		ResetStatus ();		
	}
	
    public void Spawn(Vector3 a_Position)
    {		
		PlayserviceAndGamecenterHandler.IncrementAchievement(ExternalAchievementTypes.FUKREYFAN);
		MainCameraBehaviour.Instance.SetFovInterpolation(60.0f);
		MainCameraBehaviour.Instance.StartInterpolation(m_GameCam);
		Helper.StopAllParticlesOnComponent(transform);
		
		// ResetStatus must come before SetPosition, because SetPosition takes z from
		// m_CurrentTrack, which ResetStatus returns to the default lane.
		ResetStatus ();       
        SetPosition(a_Position);
        
        if (m_GUIPlayerObserver != null)
        {
	        m_GUIPlayerObserver.SetCombo (m_Combo);
	        m_GUIPlayerObserver.SetRupexScore(m_MoneyCollected);
	        m_GUIPlayerObserver.SetDistanceTravelled((int)m_DistanceTravelled);
	        m_GUIPlayerObserver.SetCurrentEnergy(m_Energy / Game.Instance.GameConstants.BaseEnergy, m_Energy, false);	
        }
        
		m_VisualRep.animation.Play(m_AnimationPrefix + "Run");		

		if (m_ActiveAvatar.AvatarType == PlayerAvataretards.Lali)
			MainCameraBehaviour.Instance.Shake(0.5f, 10.0f);

		m_ChasePlayerObserver.DeactivateChaser();
    }
	
	private void ResetStatus()
	{
		// The chained assignment zeroes the timers, speeds, distance and run totals, and the next
		// line clears the state flags.
		m_DashTime = m_CurrentSpeed = m_TargetSpeed = m_DistanceTravelled = m_YVel = m_DangerTime = m_SlideTime = m_DeathCountDown = m_MagnetTime =  m_numJumpsSinceGroundedLast= m_MoneyCollected = 0;
		m_TotalDestroyed = m_TotalDashed = m_TotalDrinks = m_TotalFlown = m_TotalSlides = m_TotalAirDashed = m_TotalMagnets = m_TotalJumped = m_TotalDoubleJumped = m_TotalEvaded = m_ComboReached = m_ScoreReached = m_TotalPileDrives = m_TotalPileDrivedObjects = m_TotalDestroyedInDash = 0;
		m_IsDying = m_IsDead = m_CanWallRun = m_IsWallRunning = m_PileDrived = m_LethalDangerMode = m_CheckedStuffAfterDying = m_Indoor = m_IsUsingKite = false;
		m_IsGrounded = true;
		m_Energy = Game.Instance.GameConstants.BaseEnergy;
		m_Combo = SavedStuff.Instance.StartWith10Combo ? 10 : 1;
		m_CurrentTrack = DEFAULT_TRACK;
		
		
		// The per-avatar counters come from the active avatar, so an avatar must already be set.
		m_ExtraTimesCanHitObstaclesBeforeLethalDangerTime = m_ActiveAvatar.ExtraHitsBeforeLethalDangerTime;
		m_ComboAddedDistance = m_ActiveAvatar.ThreeExtraComboPointPerMeters;
		m_FullEnergyDistance = m_ActiveAvatar.FullEnergyPerMeters;		
		
		ObjectiveHandler.Instance.ResetCurrentObjectives();
		
		PowerUpKite.Remove();

		// The kite swaps the run source's clip to the float sound, so it is put back here.
		m_RunAudioSource.clip = m_RunSound;
	}

	/// <summary>
	/// Adds combo points, and counts the object as destroyed only when counts is true.
	/// </summary>
	public void GiveDestructionPoints(int somePoints, bool counts = true)
	{
		if (counts)
		{
			++m_TotalDestroyed;
		}
		
		AddComboPoint(somePoints);
	}
	
	private void UpdateComboGUI()
	{
		m_GUIPlayerObserver.SetCombo(m_Combo);
	}

    private void UpdateRunning()
    {
		if (!IsTumbling())
		{
			if (!m_RunAudioSource.isPlaying)
			{
				SfxManager.PlaySfx( m_RunAudioSource );
			}
			
			// Animation speed grows with forward speed; speed 20 gives 20 × 0.018 + 0.8 = 1.16,
			// and the run sound pitch is 0.1 above that at 1.26.
			float animationSpeed = (m_CurrentSpeed * 0.018f + 0.8f);
			m_RunAudioSource.pitch = animationSpeed + 0.1f;
			
			m_VisualRep.animation[m_AnimationPrefix + "Run"].speed = animationSpeed;
			if (!returnedToRun)
			{
				m_VisualRep.animation.CrossFade (m_AnimationPrefix + "Run", 0.2f);	
				returnedToRun = true;
			}
		}
		else
		{
			returnedToRun = false;
		}
	}
    
    private bool IsStrafing()
    {
		return m_VisualRep.animation.IsPlaying(m_AnimationPrefix + "StrafeRight") || m_VisualRep.animation.IsPlaying(m_AnimationPrefix + "StrafeLeft");
	}

    private bool IsTumbling()
    {
        return m_VisualRep.animation.IsPlaying(m_AnimationPrefix + "Tumbling");
    }
	
	/// <summary>
	/// The first two presses while airborne are normal jumps, with the counter at 0 and then 1, and
	/// a third becomes a kite jump. Once kiting, CanJump refuses further jumps until landing.
	/// </summary>
	public void TryJump()
	{
		if (CanJump())
		{
			if(m_numJumpsSinceGroundedLast < 2) // Regular jump
			{
				Jump();
			}
			else // Kite jump
			{
				KiteJump();
			}
		}
	}
	
	private bool CanJump()
	{
		if (m_IsDying || m_IsUsingKite || m_PileDrived || m_RunPause > 0.0f || m_Indoor)
			return false;
		return true;
	}
	
	/// <summary>
	/// Sets the vertical velocity rather than adding to it, cuts speed to 60%, and cancels any dash
	/// or slide. Only the first jump since landing adds to the jump total.
	/// </summary>
	private void Jump()
	{
		m_ShadowController.FadeOut();
		
		m_VisualRep.animation.Rewind(m_AnimationPrefix + "JumpStill");
		m_VisualRep.animation.CrossFade (m_AnimationPrefix + "JumpStill");		
		
		m_CurrentSpeed *= 0.6f;
		m_YVel = Game.Instance.GameConstants.JumpPower;
		m_IsGrounded = false;
		++m_numJumpsSinceGroundedLast;
		StopDash(false);
		m_SlideTime = 0.0f;
		MainCameraBehaviour.Instance.StartInterpolation(m_GameCam);
		StopRunSound();

		if (m_numJumpsSinceGroundedLast == 1)
		{
			++m_TotalJumped;
		}

		SfxManager.PlaySfx(m_OneShotAudioSource, m_JumpSound);
		Helper.StopAllParticlesOnComponent (m_OnRunEffects);
		
		m_ChasePlayerObserver.Jumped();
	}

	/// <summary>
	/// Adds the larger of KiteJumpPower and a quarter of the current vertical velocity; with power
	/// 5, a velocity of 8 adds 5 and a velocity of 40 adds 10. The run source is switched to the
	/// kite float loop.
	/// </summary>
	private void KiteJump()
	{		
		PowerUpKite.State(true);
		MainCameraBehaviour.Instance.StartInterpolation(m_KiteCam);
		m_VisualRep.animation.CrossFade (m_AnimationPrefix + "KiteUp");
		m_VisualRep.animation.CrossFadeQueued (m_AnimationPrefix + "KiteFloat");
		SfxManager.PlaySfx(m_OneShotAudioSource, m_KiteUpSound);
		
		m_RunAudioSource.clip = m_KiteFloatSound;
		SfxManager.PlaySfx(m_RunAudioSource);
		
		m_YVel += Mathf.Max(Game.Instance.GameConstants.KiteJumpPower, m_YVel * 0.25f);

		m_IsUsingKite = true;
		m_ChasePlayerObserver.Unreachable();
		
		++m_TotalFlown;
	}
	
	/// <summary>
	/// Does nothing unless kiting. It ends any dash, restores the run clip, plays the kite-down
	/// animation unless tumbling, and cuts speed to 25%. Ground and TryPileDrive both call it.
	/// </summary>
	public void StuffKite()
	{
		if (m_IsUsingKite)
		{
			StopDash(false);
			PowerUpKite.State(false);
		
			m_RunAudioSource.Stop();
			m_RunAudioSource.clip = m_RunSound;
		
			m_IsUsingKite = false;
			if (!IsTumbling())
			{
				m_VisualRep.animation.Play(m_AnimationPrefix + "KiteDown");
				m_VisualRep.animation.CrossFadeQueued (m_AnimationPrefix + "JumpStill");
			}
			m_CurrentSpeed *= 0.25f;
			
			if (!m_Indoor)
			{
				MainCameraBehaviour.Instance.StartInterpolation(m_GameCam);
			}
		}
	}

	/// <summary>
	/// On the ground this slides, and in the air it tries a pile-drive.
	/// </summary>
	public void TrySlideOrPiledrive()
	{
		if(!m_IsGrounded)
		{
			TryPileDrive();
		}
		else
		{
			TrySlide();
		}
	}
	
	private void TrySlide()
	{
		if (m_IsGrounded && !IsSliding())
		{
			Slide();
		}
	}
	
	/// <summary>
	/// Any dash is cancelled, and the slide then lasts SlideTime seconds of fixed-step countdown.
	/// </summary>
	private void Slide()
	{
		if (!m_Indoor)
		{
			MainCameraBehaviour.Instance.StartInterpolation(m_SlideCam);
		}
		StopDash(false);
		m_VisualRep.animation.Rewind( m_AnimationPrefix + "Sliding");
		m_VisualRep.animation.CrossFade(m_AnimationPrefix + "Sliding", 0.1f);
		StopRunSound();
		SfxManager.PlaySfx(m_OneShotAudioSource, m_SlideSound);
		m_SlideTime = Game.Instance.GameConstants.SlideTime;	
		
		++m_TotalSlides;
	}
	
	public void PileDroveObjects(int aNum)
	{
		m_TotalPileDrivedObjects += aNum;
	}
	
	/// <summary>
	/// Counts objects destroyed in the current dash, which Dash resets to 0; the fifth and every
	/// later object in one dash increments the external achievement.
	/// </summary>
	public void DashedObject()
	{
		++m_TotalDestroyedInDash;
		if(m_TotalDestroyedInDash >= 5)
		{
			PlayserviceAndGamecenterHandler.IncrementAchievement(ExternalAchievementTypes.LORDOFDESTRUCTION);
		}
		
		if (m_ActiveAvatar.ExtraComboPerDashedObjects > 0)
		{
			AddComboPoint(m_ActiveAvatar.ExtraComboPerDashedObjects);
		}
	}

	/// <summary>
	/// Only one pile-drive per airtime, because m_PileDrived is cleared only in Ground.
	/// </summary>
	private void TryPileDrive()
	{
		if (!m_PileDrived)
		{
			// Raycast to see if there is enough room to piledrive.
			if(Physics.SphereCast(
				new Ray(m_Position + Vector3.up * 1.6f, Vector3.down), 
				0.31f, 
				Game.Instance.GameConstants.MinDistanceOverGroundRequiredForPiledriving + 1.9f, // It hits some crap around 1.5f, therefore add 1.9f to be safe.
				m_PlatformLayerMask))
			{
				// Something was hit within the required clearance, so the ground is too close to
				// pile-drive.
				return;
			}
			
			// Pressing down while kiting cancels the kite with a downward speed of at least 0.8 ×
			// KiteJumpPower and costs no energy.
			if(m_IsUsingKite)
			{
				m_YVel = Mathf.Min(-Game.Instance.GameConstants.KiteJumpPower * 0.8f, m_YVel);
				StuffKite();
				SfxManager.PlaySfx(m_OneShotAudioSource, m_KiteDownSound);
				return;
			}
			
			// The avatar modifier scales the cost; for example, a cost of 20 with a modifier of
			// −0.25 gives 20 × 0.75 = 15.
			float trueCost = Game.Instance.GameConstants.PileDriveCost * (1.0f + m_ActiveAvatar.PileDriveCostModifier);
			
			if(m_Energy < trueCost)
			{
				// Without enough energy the player just drops at a fixed downward speed of 20.
				m_YVel = -20.0f;
				return;
			}
			
			++m_TotalPileDrives;
			
			ReduceEnergy(trueCost);
			
			StuffKite();

			m_PileDrived = true;
			m_YVel = Game.Instance.GameConstants.PileDriveSpeed;

			SfxManager.PlaySfx(m_OneShotAudioSource, m_PileDriveSound);

			m_VisualRep.animation.CrossFade(m_AnimationPrefix + "ThreePointLanding", 0.1f);
			StopDash(false);
			StopRunSound();
		}
	}

	/// <summary>
	/// Ignored while dying; a dash that cannot be afforded only plays the failure sound.
	/// </summary>
	public void TryDash()
	{
		if (m_IsDying)
		{
			return;
		}
		
		if (CanAffordDash ())
		{
			Dash();
		}
		else
		{
			SfxManager.PlaySfx(m_OneShotAudioSource, m_FailedDashAndPileDriveSound);
		}
	}
	
	private void ReduceEnergy(float aReduction)
	{
		m_Energy -= aReduction;
		
		m_GUIPlayerObserver.SetCurrentEnergy( m_Energy / Game.Instance.GameConstants.BaseEnergy, m_Energy, false );
	}
	
	/// <summary>
	/// Pays the dash cost and picks the kite, ground or air variant. A ground dash ends any slide
	/// and drives the run sound at a higher pitch, and an air dash makes the player unreachable for
	/// the chaser. Vertical velocity is zeroed for a flat dash, and during a chase the remaining
	/// danger time is cut.
	/// </summary>
	private void Dash()
	{
		if (m_Paused)
			return;
		
		SfxManager.PlaySfx(m_OneShotAudioSource, m_DashSound);
		ReduceEnergy(Game.Instance.PlayerStats.DashCost);

		m_TotalDestroyedInDash = 0;

		if(m_IsUsingKite)
		{
			m_VisualRep.animation.CrossFade(m_AnimationPrefix + "KiteDash");
			++m_TotalAirDashed;
		}
		else if(m_IsGrounded)
		{
			if (IsSliding())
			{
				if (!m_Indoor)
				{
					MainCameraBehaviour.Instance.StartInterpolation(m_GameCam);
				}
				m_SlideTime = 0f;
			}
			
			++m_TotalDashed;
			
			m_VisualRep.animation.CrossFade(m_AnimationPrefix + "GroundDash", 0.1f);
			m_CameraAnimation.CrossFade("Cam_InGame=GroundDash", 0.1f);
			
			m_RunAudioSource.pitch = 1.75f;
			SfxManager.PlaySfx(m_RunAudioSource);
		}
		else
		{
			m_ChasePlayerObserver.Unreachable();
			m_CameraAnimation.CrossFade("Cam_InGame=GroundDash", 0.1f);
			m_VisualRep.animation.CrossFade(m_AnimationPrefix + "DashUp", 0.1f);
			++m_TotalAirDashed;
		}
		m_YVel = 0.0f;
		Helper.StartAllParticlesOnComponent(m_OnDashEffects);
		m_DashTime = Game.Instance.GameConstants.DashDuration;
		
		if(BeingChased ())
		{
			ReduceDangerTimeBasedOnUpgrade();
			m_ChasePlayerObserver.Dashed();
		}
	}

	/// <summary>
	/// Subtracts BaseDangerTime × DashDangerTimeReduction; a base of 5 s and a reduction of 0.2
	/// remove 1 s. If that ends the chase, the player has evaded.
	/// </summary>
	public void ReduceDangerTimeBasedOnUpgrade()
	{
		m_DangerTime -= Game.Instance.GameConstants.BaseDangerTime * Game.Instance.PlayerStats.DashDangerTimeReduction;
		if(!BeingChased ())
		{		
			EvadedPolice();
		}
	}
	
	/// <summary>
	/// True only when the energy covers the dash cost and the game is not paused.
	/// </summary>
	public bool CanAffordDash()
	{
		return m_Energy >= Game.Instance.PlayerStats.DashCost && !m_Paused;
	}
    
    /// <summary>
    /// Landing at height aY resets the jump count and vertical velocity and ends any kite. A
    /// pile-drive landing instead shakes the camera, plays particles scaled by upgrades, zeroes
    /// speed and holds a 0.2 s run pause.
    /// </summary>
    public void Ground(float aY)
    {
		m_ShadowController.FadeIn(transform);
        m_IsGrounded = true;
		m_numJumpsSinceGroundedLast = 0;
        m_YVel = 0.0f;
        
        m_Position.y = aY;
        UpdatePosition();
        
        StuffKite();

        if (m_PileDrived)
        {
            MainCameraBehaviour.Instance.Shake(0.45f, 0.9f);
            
			Helper.StartAllParticlesOnComponentWithSizes(m_OnPileDriveLandEffects, m_PileDriveParticleSizesToUse);
			m_RunPause = 0.2f;
			m_CurrentSpeed = 0.0f;
			m_PileDrived = false;
			SfxManager.PlaySfx(m_OneShotAudioSource, m_DashSound);
		}
		else
		{
			SfxManager.PlaySfx(m_OneShotAudioSource, m_GroundSound);
	        Helper.StartAllParticlesOnComponent(m_OnLandEffects);
		}

		// During a chase the chaser is told the player can be reached again.
		if (BeingChased())
		{
			m_ChasePlayerObserver.Reachable();
			m_ChasePlayerObserver.Landed();
		}
    }
	
	/// <summary>
	/// Per-frame crash handler: the body falls at a quarter of normal gravity until
	/// m_CrashFallingLandAt, and m_IsDead becomes true once the Crash clip has stopped playing.
	/// </summary>
	private void DiedFromCrash()
	{
		m_IsDead = false;
		
		if (m_Position.y <= m_CrashFallingLandAt)
		{
			m_Position.y = m_CrashFallingLandAt;
			m_IsDead = !m_VisualRep.animation.IsPlaying(m_AnimationPrefix + "Crash");
		}
		else
		{
			// Face-palm gravity.
			AffectVelocityByGravity(Game.Instance.GameConstants.Gravity * 0.25f * Time.deltaTime);
			// Update y pos.
			m_Position.y += m_YVel * Time.deltaTime;
		}
		
		UpdatePosition();
	}
	
	/// <summary>
	/// Per-frame fall handler: dead once the FloatFall clip stops, or at once when the
	/// game-constant flag is set.
	/// </summary>
	private void DiedFromFallingDown()
	{
		if (Game.Instance.GameConstants.ThomasDidNotFixBrokenLali)
		{
			m_IsDead = true;
			return;
		}
		
		m_IsDead = !m_VisualRep.animation.IsPlaying(m_AnimationPrefix + "FloatFall");
	}
	
	/// <summary>
	/// Per-frame capture handler: the body keeps moving to its lane and, if airborne, falls at half
	/// gravity. The landing particles play on the frame it first passes below the land height. Dead
	/// once the queued CatchLoop clip is playing.
	/// </summary>
	private void DiedFromPolice()
	{
		MoveTowardsTrack();
		if (!IsGrounded())
		{
			if (m_Position.y <= m_CrashFallingLandAt)
			{
				if (m_Position.y != m_CrashFallingLandAt)
				{
					Helper.StartAllParticlesOnComponent(m_OnPileDriveLandEffects);
				}
				m_Position.y = m_CrashFallingLandAt;
			}
			else
			{
				// Face-palm gravity.
				AffectVelocityByGravity(Game.Instance.GameConstants.Gravity * 0.5f * Time.deltaTime);
				// Update y pos.
				m_Position.y += m_YVel * Time.deltaTime;
			}
		}	

		m_IsDead = m_VisualRep.animation.IsPlaying( m_AnimationPrefix + "CatchLoop");
		UpdatePosition();
	}
	
	/// <summary>
	/// A hit outside a chase starts one; a hit during a non-lethal chase uses up an extra hit or
	/// switches to lethal mode; a hit in lethal mode is a capture. In every case speed and combo
	/// drop, the distance bonus counters restart, and one uncounted combo point is added.
	/// </summary>
	public void HitObstacle()
	{
		bool wasCaught = false;
        if (BeingChased())
		{
			if (m_LethalDangerMode)
			{
				// An airborne capture needs a floor to drop onto; with none below, the death
				// becomes a fall off the building.
				if (!IsGrounded())
				{
					RaycastHit hit;
					if (Physics.Raycast(new Ray(m_Position + Vector3.up * 2.0f, Vector3.down), out hit, 100.0f, m_PlatformLayerMask))
					{
						m_CrashFallingLandAt = hit.point.y;
					}
					else
					{
 	 					// FellOfBuilding as well if nothing is found.
 	 					Kill(PlayerWaysToDie.FELLOFFBUILDING);
						return;
					}
				}

				m_ChasePlayerObserver.Caught();
				Kill(PlayerWaysToDie.GOTCAUGHT);
				SfxManager.PlaySfx(m_OneShotAudioSource, m_PlayerCaughtSound);
				wasCaught = true;
			}
			else
			{
				// With ExtraHits 0, the first hit starts the chase, the second switches to lethal
				// mode and the third is a capture; each extra hit adds one more tolerated hit.
				if (m_ExtraTimesCanHitObstaclesBeforeLethalDangerTime <= 0)
				{
					m_LethalDangerMode = true;
				}
				m_ExtraTimesCanHitObstaclesBeforeLethalDangerTime--;
			}
		}

		if (!wasCaught)
		{
			if (!m_IsDying)
			{
				if (!m_LethalDangerMode)
				{
					SfxManager.PlaySfx(m_OneShotAudioSource, m_SirensSound);
					m_GUIPlayerObserver.SetDangerDegree(1);
				}
				else
				{
					SfxManager.PlaySfx(m_SirensAudioSource);
					m_GUIPlayerObserver.SetDangerDegree(2);
				}
				m_VisualRep.animation.Rewind(m_AnimationPrefix + "Tumbling");
				m_VisualRep.animation.CrossFade(m_AnimationPrefix + "Tumbling", 0.2f);
				// Each non-lethal hit restarts the full danger time and makes the chaser start or
				// resume.
				m_DangerTime = Game.Instance.GameConstants.BaseDangerTime;
				m_ChasePlayerObserver.ActivateChase( m_LethalDangerMode, m_CurrentSpeed );
			}
		}
		
		HitShit();
		// The combo is truncated to an int, then the GiveDestructionPoints call below adds 1; for
		// example, a combo of 7 with a keep value of 0.5 becomes 3 and then 4.
		m_Combo = (int)(m_Combo * m_ActiveAvatar.KeepPercentOfComboWhenHittingObjects);
		m_ComboAddedDistance = m_ActiveAvatar.ThreeExtraComboPointPerMeters;
		m_FullEnergyDistance = m_ActiveAvatar.FullEnergyPerMeters;

		GiveDestructionPoints(1, false);
	}
	
	/// <summary>
	/// Shakes the camera and keeps 15% of the speed; the dash is cut only when asked.
	/// </summary>
	public void HitShit(bool aShouldStopDash = false)
	{
		MainCameraBehaviour.Instance.Shake(0.45f, 0.9f);
		m_CurrentSpeed *= 0.15f;
		if(aShouldStopDash)
		{
			StopDash(false);
		}
	}

	private bool BeingChased()
	{
		return m_DangerTime > 0;
	}

    /// <summary>
    /// Starts death: speed and vertical velocity are zeroed, time is set back to normal, the score
    /// is submitted and the money banked, and the way of dying picks the animation, camera and
    /// per-frame delegate.
    /// </summary>
    public void Kill(PlayerWaysToDie a_WayToDie)
    {
		m_CameraAnimation.Stop();
		
		m_ShadowController.FadeOut();
		Time.timeScale = 1;
        m_CurrentSpeed = 0.0f;        
        m_IsDying = true;
        m_YVel = 0.0f;
        m_LethalDangerMode = false;
		
		// Score is money times whole meters; 120 money over 350.8 m gives 120 × 350 = 42000.
		m_ScoreReached = m_MoneyCollected * (int)m_DistanceTravelled;
		
		if(m_ScoreReached > 50000000)
		{
			PlayserviceAndGamecenterHandler.IncrementAchievement(ExternalAchievementTypes.SUPERSTAR);
		}		
		
		m_GUIPlayerObserver.DidSetNewHighScore(SavedStuff.Instance.SendScoreForRunAndSaveIfHighest(m_ScoreReached));
		SavedStuff.Instance.AddMoneyToBank(m_MoneyCollected);
		
		if (BeingChased())
		{
			m_GUIPlayerObserver.SetDangerDegree(0);
		}
		
		Helper.StopAllParticlesOnComponent(transform);
		m_RunAudioSource.Stop();
		m_SirensAudioSource.Stop();
		
        switch (a_WayToDie)
        {
            case PlayerWaysToDie.HITWALL:
                // A wall hit with ground just behind the player counts as a crash, and without it
                // as a fall.
                if (HasGroundBeneath(Vector3.left * 0.2f))
                {
                    DieFromCrash();
                }
                else
                {
                    DieFromFall();
                }
                break;
            case PlayerWaysToDie.HITOBSTACLE:
                DieFromCrash();
                break;
            case PlayerWaysToDie.GOTCAUGHT:
                DieFromPolice();
                break;
            case PlayerWaysToDie.FELLOFFBUILDING:
                DieFromFall();
                break;
        }
    }
	
	/// <summary>
	/// Capture death: the Caught clip plays with CatchLoop queued behind it, and DiedFromPolice
	/// waits for the loop; the minimum delay is 2.3 s.
	/// </summary>
	private void DieFromPolice()
	{
		m_DeathCountDown = 2.3f;
		MainCameraBehaviour.Instance.StartInterpolation(m_PoliceCaughtCam);
		m_VisualRep.animation.CrossFade(m_AnimationPrefix + "Caught", 0.3f, PlayMode.StopAll);
		m_VisualRep.animation.CrossFadeQueued(m_AnimationPrefix + "CatchLoop");
		
		m_WhenToRestartDelegate = DiedFromPolice;		
	}

	/// <summary>
	/// Fall death with a 1.1 s minimum; any chase is ended because there is no one left to catch.
	/// </summary>
	private void DieFromFall()
	{
		m_DeathCountDown = 1.1f;
		m_VisualRep.animation.CrossFade(m_AnimationPrefix + "FloatFall", 0.1f, PlayMode.StopAll);
		
		m_WhenToRestartDelegate = DiedFromFallingDown;		
		SfxManager.PlaySfx(m_OneShotAudioSource, m_ScreamSound);
		
		if (BeingChased())
		{
			RemovePolice();
		}
	}
	
	/// <summary>
	/// Crash death: the land height is taken from a ray 0.5 units behind the player. During a
	/// chase, the laughing-police camera and sound replace the death camera, and the delay is 2 s
	/// instead of 2.5 s.
	/// </summary>
	private void DieFromCrash()
	{
		PlayserviceAndGamecenterHandler.IncrementAchievement(ExternalAchievementTypes.SEINGSTARS);
		
		m_IsUsingKite = false;
		Helper.StartAllParticlesOnComponent(m_OnCrashEffects);
		m_VisualRep.animation.CrossFade(m_AnimationPrefix + "Crash", 0.1f, PlayMode.StopAll);
		m_WhenToRestartDelegate = DiedFromCrash;
		SfxManager.PlaySfx(m_OneShotAudioSource, m_HitObstacleSound);
		MainCameraBehaviour.Instance.Shake(0.25f, 0.8f);
		
		m_CameraAnimation.CrossFade("Cam_InGame=Crash");
        m_DeathCountDown = 2.5f;

        RaycastHit hit;
		if (Physics.Raycast(new Ray(m_Position + Vector3.up * 2.0f + Vector3.left * 0.5f, Vector3.down), out hit, 100.0f, m_PlatformLayerMask))
		{
			m_CrashFallingLandAt = hit.point.y;
		}
		

		if (BeingChased())
		{
			MainCameraBehaviour.Instance.StartInterpolation(m_PoliceLaughCam);
			SfxManager.PlaySfx(m_OneShotAudioSource, m_CopLaughingSound);
			m_ChasePlayerObserver.PlayerCrashed();
			m_DeathCountDown = 2f;
		}
		else
		{
			MainCameraBehaviour.Instance.StartInterpolation(m_DeathCam);
		}
	}
	
	/// <summary>
	/// Casts down from 2 units above the position plus the offset, looking up to 100 units for a
	/// platform.
	/// </summary>
	public bool HasGroundBeneath(Vector3 a_Offset)
	{
		return Physics.Raycast(new Ray(m_Position + Vector3.up * 2.0f + a_Offset, Vector3.down),
			100.0f,
			m_PlatformLayerMask);
	}
	
	/// <summary>
	/// Input is ignored during a knock-back or run pause. The target lane is clamped, so moving +1
	/// from lane 2 stays on 2 and plays no strafe sound. Update then slides z to the new lane.
	/// </summary>
	public void ChangeTrack(int indexChange)
	{
		if (!m_KnockedBack && m_RunPause <= 0.0f)
		{
	        m_PreviousTrack = m_CurrentTrack;
	        m_CurrentTrack += indexChange;
	        m_CurrentTrack = Math.Max(TRACK_0, m_CurrentTrack);
			m_CurrentTrack = Math.Min(TRACK_2, m_CurrentTrack);
			
			if( m_PreviousTrack != m_CurrentTrack)
			{
				SfxManager.PlaySfx( m_OneShotAudioSource, m_StrafeSound );
			}
			
			// The strafe animation plays only in plain running or jumping states, then hands back
			// to Run on the ground or JumpStill in the air.
			if (!m_IsUsingKite && 
				!IsSliding () && 
				!m_IsDying && 
				!m_VisualRep.animation.IsPlaying( m_AnimationPrefix + "Tumbling" ) &&
				!IsDashing ())
			{
				m_RunAudioSource.Stop();
				// A higher lane index plays the StrafeLeft clip and a lower one plays StrafeRight.
				if(m_PreviousTrack < m_CurrentTrack)
				{
					m_VisualRep.animation.Rewind( m_AnimationPrefix + "StrafeLeft");
					m_VisualRep.animation.CrossFade( m_AnimationPrefix + "StrafeLeft", 0.1f);
				}
				else if(m_PreviousTrack > m_CurrentTrack)
				{
					m_VisualRep.animation.Rewind( m_AnimationPrefix + "StrafeRight");
					m_VisualRep.animation.CrossFade( m_AnimationPrefix + "StrafeRight", 0.1f);
				}
				
				if(m_IsGrounded)
				{
					m_VisualRep.animation.CrossFadeQueued (m_AnimationPrefix + "Run");
				}
				else
				{
					m_ShadowController.Disable();
					m_VisualRep.animation.CrossFadeQueued ( m_AnimationPrefix + "JumpStill");
				}
			}
		}
	}
	
	/// <summary>
	/// Blocks lane input until the current lane is reached again, then handles it as an obstacle
	/// hit.
	/// </summary>
	public void HitEdge()
	{
		m_KnockedBack = true;
		SfxManager.PlaySfx(m_OneShotAudioSource, m_LaneFailSound);
		HitObstacle();
	}
	
	/// <summary>
	/// Sends the player back to the lane it came from; input stays blocked until Update sees that
	/// lane reached.
	/// </summary>
	public void KnockBackToPreviousTrack()
	{
		m_KnockedBack = true;
		SfxManager.PlaySfx(m_OneShotAudioSource, m_LaneFailSound);
        m_CurrentTrack = m_PreviousTrack ;
		HitObstacle();
	}
	
	/// <summary>
	/// A manual stop does nothing unless a dash is running, while a timed-out stop always runs the
	/// cleanup.
	/// </summary>
	public void StopDash(bool fromTimedOut = false)
	{
		if (!fromTimedOut && m_DashTime <= 0.0f)
			return;
			
        m_DashTime = 0f;
        Helper.StopAllParticlesOnComponent(m_OnDashEffects);
        
        if (!m_IsGrounded)
		{
        	StopRunSound();
        }
        if (m_IsUsingKite)
        {
        	m_VisualRep.animation.CrossFade(m_AnimationPrefix + "KiteFloat");
        }
		
		m_ChasePlayerObserver.StoppedDashing();
		m_CameraAnimation.Stop();
	}
	
	/// <summary>
	/// Each pickup is multiplied by the current combo, so 5 at a combo of 10 adds 50.
	/// </summary>
	public void GiveMoney(int an_Amount)
	{
		m_MoneyCollected += an_Amount * m_Combo;
        m_GUIPlayerObserver.SetRupexScore(m_MoneyCollected);
	}
	
	public int GetMoneyCollected()
	{
		return m_MoneyCollected;
	}
	
    public void UpdatePosition()
    {
        gameObject.transform.position = m_Position;
    }
    
    /// <summary>
    /// The given z is ignored, and z is always taken from the current lane.
    /// </summary>
    public void SetPosition(Vector3 a_Position)
    {
        m_Position = a_Position;
        m_Position.z = Game.Instance.GetTrackZ(m_CurrentTrack);
        gameObject.transform.position = m_Position;
    }
	
	public bool IsGrounded()
	{
		return m_IsGrounded;
	}
	
	/// <summary>
	/// Leaving the ground without a jump keeps the jump count, so both normal jumps are still
	/// available in the air.
	/// </summary>
	public void MakeFall()
	{
		m_ShadowController.Disable();
		
		if( !IsDashing() )
		{
			StopRunSound(); 
		}
		else
		{
			m_ChasePlayerObserver.Unreachable();
		}
        m_IsGrounded = false;
	}
	
	private void StopMagnet()
	{
		m_MagnetTime = 0;
		Helper.StopAllParticlesOnComponent(m_OnMagnetActiveEffects);
	}
	
	/// <summary>
	/// Durations add up, so picking up a second magnet extends the first.
	/// </summary>
	public void ActivateMagnetTime(float aDuration)
	{
		m_MagnetTime += aDuration;
		Helper.StartAllParticlesOnComponent(m_OnMagnetActiveEffects);
		++m_TotalMagnets;
	}
    
    /// <summary>
    /// Also keeps the run's peak combo for the objectives.
    /// </summary>
    private void AddComboPoint( int somePoints )
	{
        m_Combo += somePoints;
		if (m_Combo > m_ComboReached)
		{
			m_ComboReached = m_Combo;
		}
        UpdateComboGUI();
	}
    
	/// <summary>
	/// aPercentBack is a fraction of BaseEnergy; 0.25 with a base of 100 adds 25, up to the cap. At
	/// exactly full energy nothing is added, and a counted pickup gives one combo point instead.
	/// </summary>
	public void GiveEnergy(float aPercentBack, bool counts = true)
	{		
		if(m_Energy == Game.Instance.GameConstants.BaseEnergy)
		{
			if (counts)
			{
				AddComboPoint(1);
			}
		}
		else
		{
			m_Energy += aPercentBack * Game.Instance.GameConstants.BaseEnergy;
			m_Energy = Math.Min (m_Energy, Game.Instance.GameConstants.BaseEnergy);
			
			m_GUIPlayerObserver.SetCurrentEnergy( m_Energy / Game.Instance.GameConstants.BaseEnergy, m_Energy, false );
		}

		if (counts)
		{
			++m_TotalDrinks;
		}	
	}
	
	public void AllignWithGround(float a_Y)
	{
		m_Position.y = a_Y;
		UpdatePosition();
	}
	
	public void AllignWithWall(float a_X)
	{
        m_Position.x = a_X;
		UpdatePosition();
	}
	
	/// <summary>
	/// Below y −10 the player counts as dead regardless of the death sequence.
	/// </summary>
	public bool FellOutOfScreen()
	{
		return m_Position.y < -10;
	}
	
	public float GetSpeed()
	{
		return m_CurrentSpeed;
	}
	
	public Vector3 GetPosition()
	{
		return m_Position;
	}
	
	public bool IsOrJustWasDashing()
	{
		// True while more than 0.5 above game speed when not kiting, or while the dash timer runs;
		// && binds tighter than ||.
		return m_CurrentSpeed - Game.Instance.CurrentSpeed > 0.5f && !m_IsUsingKite || m_DashTime > 0.0f;
	}
	
	public bool IsDashing()
    {
        return m_DashTime > 0f;
    }
    
    public bool IsDead()
	{
		// Needs both the death delegate's finished condition and an elapsed countdown, unless the
		// player fell off screen.
		return (m_IsDead && m_DeathCountDown <= 0) || FellOutOfScreen();
	}
	
	public bool IsDying()
	{
		return m_IsDying;
	}
	
	public AudioSource Audio
	{
		get
		{
			return audio; 
		}
	}
	
	public bool IsWallRunning()
	{
		return m_IsWallRunning;
	}
	
	public void SetInsideWallRunArea(bool isInside)
	{
		m_CanWallRun = isInside;
	}
	
	public bool IsSliding()
	{
		return m_SlideTime > 0.0f;
	}
	
	public void ExitWallRun()
	{
		m_IsWallRunning = false;	
		m_VisualRep.animation.CrossFade(m_AnimationPrefix + "Run");
	}
	
	public bool IsInsideWallRunArea()
	{
		return m_CanWallRun;
	}
	
	public bool PileDrived()
	{
		return m_PileDrived;
	}
	
	public float DangerTime 
	{
		get { return m_DangerTime; }
	}
	
	public bool IsMagnetic()
	{
		return m_MagnetTime > 0.0f;
	}
	
	public float ExtraPiledriveRadius
	{
		get { return m_ActiveAvatar.ExtraPiledriveRadius; }
	}
	
	/// <summary>
	/// Ends the chase outright: the danger time is zeroed, the sirens stop if they were looping,
	/// and the extra hit count is refilled.
	/// </summary>
	public void RemovePolice()
	{
		m_ChasePlayerObserver.DeactivateChase();
		m_DangerTime = 0.0f;
		if( m_LethalDangerMode )
		{
			m_SirensAudioSource.Stop();
		}
		m_ExtraTimesCanHitObstaclesBeforeLethalDangerTime = m_ActiveAvatar.ExtraHitsBeforeLethalDangerTime;
		m_LethalDangerMode = false;
	}
	
	/// <summary>
	/// A pickup outside a chase only adds one combo point. Otherwise the chase ends and is counted
	/// as an evade, with an external achievement if it was in lethal mode.
	/// </summary>
	public void EvadedPolice(bool fromPickup = false)
	{
		if(fromPickup && !BeingChased ())
		{
			AddComboPoint(1);
			return;
		}
				
		if( m_LethalDangerMode )
		{
			PlayserviceAndGamecenterHandler.IncrementAchievement(ExternalAchievementTypes.LIVINGONTHEEDGE);
		}
		
		RemovePolice();
		++m_TotalEvaded;
		m_GUIPlayerObserver.SetDangerDegree(0);
	}

	/// <summary>
	/// Signature for the per-frame death handlers stored in m_WhenToRestartDelegate.
	/// </summary>
	public delegate void KillerDelegate();
}
