/*
 * Runs the main play loop as a scene singleton. It builds a queue of level pieces and side
 * buildings, scrolls them toward the player each frame and tops the queues up out to a right
 * border. It also turns swipes and taps into player actions and tracks speed, difficulty, bonus
 * mode, tutorial steps and pickup sound pitch. Awake finds child objects; Init then runs once, on
 * the first Update where no level is loading, to load saved data, the additive menu scenes and the
 * first pieces. Reset tears the level down and respawns it for a new run, and GUI observers
 * registered through ISubject are told when the player dies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Serialized tuning values edited in the inspector and read through Game.GameConstants by this
/// class and others.
/// </summary>
[Serializable]
public class GameConstants
{
    /// <summary>
    /// Debug switches read during Init and SpawnInitialLevelPieces; SkipTutorialEvenIfNotFinished
    /// wins over both ForceTutorial and an unfinished tutorial.
    /// </summary>
    public bool ForceTutorial;
    public bool SkipTutorialEvenIfNotFinished;
    public bool UpgradeEverythingToMax;
    public bool ClearPlayerPrefs;
    public bool AllCharactersAvailableFromStart;
    public float PlayerAcceleration= 500;
    public float PlayerTrackChangeSpeed = 35;
    public float KiteExtraSpeed = 5;
    /// <summary>
    /// Awake and Reset both restore the speed to this value. With the default MaxEasySpeed also at
    /// 15, the speed cannot rise until difficulty reaches Normal.
    /// </summary>
    public float GameStartSpeed = 15;
    public float Gravity = -98.0f;
    public float JumpPower = 40;
    public float KiteJumpPower = 20;
    /// <summary>
    /// Time.timeScale set by ActivateSlowMotion.
    /// </summary>
    public float SlowMotionTimeScale = 0.3f;
    public float PileDriveSpeed = -100;
    public float DashExtraSpeed = 100;
    public float DashDuration = 0.5f;
    public float BaseDangerTime = 30;
    public float CopDistance = 2.5f;
    public float CopChaseStartDistance=8;
    public float CopFollowSpeed=7.5f;
    /// <summary>
    /// Energy granted to the player when the tutorial is finished.
    /// </summary>
    public float BaseEnergy = 100;
    public float SlideTime = 1.25f;
    public float MagnetPower = 10;
    public float GameFov = 60;
    public bool CanChangeTrackInAir = true;
    /// <summary>
    /// Compared with the player's distance travelled. Difficulty steps from Easy to Normal at 500
    /// and to Hard at 1000, one step per frame at most, and only Reset lowers it again.
    /// </summary>
    public float WhatScoreNormalActivatesOn=500;
    public float WhatScoreHardActivatesOn = 1000;
    /// <summary>
    /// Speed caps applied to m_CurrentSpeed in Update for the current difficulty.
    /// </summary>
    public float MaxEasySpeed = 15;
    public float MaxMediumSpeed = 22;
    public float MaxHardSpeed = 30;
    /// <summary>
    /// Added per second, scaled by (1 + avatar AccelerationModifier). With a modifier of 0,
    /// climbing from 15 to the Normal cap of 22 takes 7 / 0.05 = 140 seconds.
    /// </summary>
    public float GameSpeedAcceleration = 0.05f;
    public float MinDistanceOverGroundRequiredForPiledriving = 2;
    public float PileDriveCost = 0.05f;
    /// <summary>
    /// Each pitched pickup adds 0.05 to the pitch, up to 2, so 20 quick pickups reach the cap. The
    /// pitch falls back to 1 once 0.5 seconds of active play pass with no pickup.
    /// </summary>
    public float MaxPickupPitch = 2.0f;
    public float SecondsBetweenPitchReset = 0.5f;
    public float PitchAddPerPickup = 0.05f;
    /// <summary>
    /// PlayerPrefs key used as a first-run marker. If it reads 0, Init wipes all prefs and sets it
    /// to 1, so giving it a new value wipes saved data once.
    /// </summary>
    public string ClearIfThisNotFound = "KUK!";
    public string MagnetPrefabPath = "Prefabs/RoofObjects/Magnet";
    public string BonusModePrefabPath = "Prefabs/RoofObjects/Bonus";
    public string EnergyDrinkPrefabPath = "Prefabs/RoofObjects/BlueBull";
    public string FuckDaPolicePrefab = "Prefabs/RoofObjects/RemoveDanger";
    public string RupexPrefabPath = "Prefabs/RoofObjects/SmallRupees";
    public string PaperMoneyPrefabPath = "Prefabs/RoofObjects/PaperMoney";
    public string UrlInAndroidPosts = "https://play.google.com/store/apps/details?id=com.valtarix.fukrunner";
    public string UrlInIphonePosts = "https://play.google.com/store/apps/details?id=com.valtarix.fukrunner";
    public bool ThomasDidNotFixBrokenLali = true;
    public bool CloseCallKnockBack = true;
}

/// <summary>
/// GUI objects register as observers through ISubject; RestartGame and DeactivateLevel from the GUI
/// route into Reset and DeactivateLevel.
/// </summary>
public class Game : MonoBehaviour, IGameGUIObserver, IObserver, ISubject
{
    /// <summary>
    /// Stored as IGUIGameObserver. Death events go only to the first entry, while tutorial hiding
    /// goes to every entry.
    /// </summary>
    void ISubject.RegisterObserver(IObserver a_Observer) { m_GameObservers.Add(a_Observer as IGUIGameObserver); }
    /// <summary>
    /// Uses placeInRoom = false, so the player respawns straight into a run rather than into the
    /// room.
    /// </summary>
    void IGameGUIObserver.RestartGame() { Reset(); }
    void IGameGUIObserver.DeactivateLevel() { DeactivateLevel(); }

    public static Game Instance
    {
        get
        {
            // Unity's == null is also true for a destroyed object, so the search runs on first
            // access or after the cached Game is destroyed.
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(Game)) as Game;
            }
            return m_Instance;
        }
    }

    public Tutorials GetTutorialType()
    {
        return m_CurrentTutorial;
    }

    public static ISubject SubjectInstance { get { return Instance; } }
    public static IGameGUIObserver GUIObserverInstance { get { return Instance; } }
    public Player Player { get { return m_Player; } }

    void Awake()
    {
        EncryptedPlayerPrefs.keys = new string[]
        {
           "KEY_PLACEHOLDER_1","KEY_PLACEHOLDER_2","KEY_PLACEHOLDER_3","KEY_PLACEHOLDER_4","KEY_PLACEHOLDER_5","KEY_PLACEHOLDER_6"
        };
        // Level pieces and side buildings are laid out rightward from this x.
        leftBorder = -2;
        m_CurrentSpeed = GameConstants.GameStartSpeed; 

        Input.gyro.enabled = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
        Application.runInBackground = false;

        m_CollisionHandler = this.gameObject.GetComponent<CollisionHandler>();
        // Looked up by child name, so renaming these children makes Awake fail. They are exposed
        // as the two garage properties.
        m_PooledRoofObjectsTransform = transform.Find("PooledRoofObjects").transform;
        m_PooledRoofComponentsTransform = transform.Find("PooledRoofComponents").transform;

        m_LevelPieceFactory.Init();
        AvailableUpgrades.LoadAvailableUpgrades();

        m_StartPiece = transform.Find("StartPiece").GetComponent<PremadeLevelPiece>();
        m_StartPiece.Init();
        // The apartment room sits under the start piece; PlacePlayerInRoom shows it and Reset
        // hides it when a run starts directly.
        m_Apartment = m_StartPiece.transform.Find("RoomPrefab").gameObject;

        m_TutorialLevelPiece = transform.Find("TutorialPiece").GetComponent<TutorialLevelPiece>();
    }

    /// <summary>
    /// Called from Update, not Awake, on the first frame with no level loading; m_CreatedStuff
    /// keeps it to one call.
    /// </summary>
    void Init()
    {
        CloudDataHandler.Init();
        Debug.Log("Initing game");
        // The wipe happens before SavedStuff.LoadValues, so wiped data is never loaded back in.
        if (GameConstants.ClearPlayerPrefs)
        {
            PlayerPrefs.DeleteAll();
        }
        else
        {
            if (PlayerPrefs.GetInt(GameConstants.ClearIfThisNotFound,0)==0)
            {
                PlayerPrefs.DeleteAll();
                PlayerPrefs.SetInt(GameConstants.ClearIfThisNotFound, 1);
            }
        }
        SavedStuff.Instance.LoadValues();
        PlayerStats.Update();

        // HUD and menu scenes are added to this scene rather than replacing it.
        Application.LoadLevelAdditive("InGameHud");
        Application.LoadLevelAdditive("UpgradeMenu");
        Application.LoadLevelAdditive("EndScreen");
        Application.LoadLevelAdditive("ObjectivesMenu");
        Application.LoadLevelAdditive("CharacterSelectMenu");
        Application.LoadLevelAdditive("ShopMenu");
        Application.LoadLevelAdditive("OptionsMenu");

        m_Player = GameObject.Find("Player").GetComponent<Player>();
        // The player's scene position at this point becomes the spawn point reused by every
        // PlacePlayerInRoom and Spawn.
        m_PlayerSpawnPoint = m_Player.gameObject.transform.position;
        m_Player.Init();

        m_InputHandler = GameObject.Find("TouchInput").GetComponent<InputHandler>();
        // Needs the player object, so it comes after the player is found.
        m_CollisionHandler.Init(m_Player.gameObject);
        m_Player.SetActiveAvatar(SavedStuff.Instance.GetActiveAvatarIndex());

        PlacePlayerInRoom();
        SpawnInitialLevelPieces();

        // From here Update skips Init and runs the full loop.
        m_CreatedStuff = true;


        m_MusicPlayer = GameObject.Find("Music").GetComponent<MusicPlayer>();
        m_MusicPlayer.ChangeMusic(MusicTypes.MenuMusic);

        PlayserviceAndGamecenterHandler.Init();
        SocialHandler.Init();
        InAppPurchaseHandler.Init();

        if (GameConstants.UpgradeEverythingToMax)
        {
            PlayerStats.UpgradeEverythingToMax();
        }
        if (GameConstants.AllCharactersAvailableFromStart)
        {
            SavedStuff.Instance.UnlockAllCharacters();
        }
        GC.Collect();
        StartCoroutine("RemoveLoading");
    }

    IEnumerator RemoveLoading()
    {
        yield return new WaitForEndOfFrame();
        // Found even while inactive; destroyed once the frame that started the coroutine has
        // finished.
        Destroy(Helper.FindChildTransformIncludeInactive(this.gameObject, "LoadingText").gameObject);
    }
    public void PlacePlayerInRoom()
    {
        m_Apartment.SetActive(true);
        m_Player.PlaceInRoom(m_PlayerSpawnPoint);
    }
    public void StartGame()
    {
        // Input is cleared first so gestures made in the menu do not act at the start of the run.
        m_InputHandler.Reset();
        m_Player.StartRunning();
        m_MusicPlayer.ChangeMusic(MusicTypes.InGameMusic);
    }

    void FixedUpdate()
    {
        // Lets Update resolve collisions only on frames that follow a physics step.
        ranFixedUpdate = true;
    }

    public void MoveBack(float aMoveBack)
    {
        m_MoveBack = aMoveBack;
    }

    private void OnApplicationQuit()
    {
        // Cloud data and service prefs are written into PlayerPrefs before PlayerPrefs.Save, so
        // both reach disk.
        CloudDataHandler.SaveToPlayerPrefs();
        PlayserviceAndGamecenterHandler.SavePrefs();
        PlayerPrefs.Save();
        Debug.Log("GAME QUIT YO");
    }
    private void OnApplicationPause()
    {
        CloudDataHandler.SaveToPlayerPrefs();
        PlayserviceAndGamecenterHandler.SavePrefs();
        PlayerPrefs.Save();
        Debug.Log("GAME PAUSED");
    }

    void Update()
    {
        if (!m_CreatedStuff)
        {
            // While a level is loading, the whole frame is skipped.
            if (!Application.isLoadingLevel)
            {
                Init();
            }
            else { return; }
        }
        // Dying first hides the in-game GUI and switches to end-screen music; a later frame where
        // the player is dead triggers game over. Each runs once per run, guarded by flags that
        // Reset clears, and both need at least one registered observer.
        if (m_Player.IsDying() && !m_HidInGameGUI)
        {
            m_GameObservers[0].HideInGameGUI();
            m_MusicPlayer.ChangePitch(1);
            m_MusicPlayer.ChangeMusic(MusicTypes.EndScreenMusic);
            m_HidInGameGUI = true;
        }
        else if (m_Player.IsDead() && !m_DidGameOverStuff)
        {
            m_DidGameOverStuff = true;
            m_Player.CheckForCompletedAchievementsAndStuff();
            m_GameObservers[0].GameOver();
            return;
        }

        // Passes the distance scrolled since the last resolve, which builds up across frames
        // without a physics step, then clears it.
        if (ranFixedUpdate)
        {
            m_CollisionHandler.ResolveCollisions(m_MovedSinceLast);
            m_MovedSinceLast = 0;
        }
        ranFixedUpdate = false;

        m_InputHandler.UpdateKeys();

        // Runs even while the game is inactive; with time scale 0 the delta time is 0, so the
        // rotation holds.
        SetPickupsRotation();
        if (GameActive())
        {
            if (m_PitchedPickupResetTime > 0)
            {
                m_PitchedPickupResetTime -= Time.deltaTime;
                if (m_PitchedPickupResetTime <= 0)
                {
                    m_CurrentPickupPitch = 1;
                }
            }
            // The tutorial runs before ControlPlayer so it can pause the player and clear input
            // before gestures become actions.
            if (m_CurrentTutorial != Tutorials.Nothing)
            {
                UpdateTutorial();
            }

            ControlPlayer();

            // Scroll distance for this frame, for example a speed of 15 over a 0.02 second frame
            // gives 0.3.
            float scrollAmount = m_Player.GetSpeed() * Time.deltaTime;
            m_MovedSinceLast += scrollAmount;

            UpdateLevelPieces(scrollAmount);
            UpdateSideBuildings(scrollAmount);

           
            // The pattern swap waits for the camera to allow it, then happens once. When bonus
            // time crosses zero, a white flash plays, and a later frame where the camera allows it
            // swaps the patterns back and restores the music pitch.
            if (m_BonusTime > 0)
            {
                if (!m_MadeBonusSwitch && MainCameraBehaviour.Instance.ActivateBonusSwitch())
                {
                    SwitchToBonusParts();
                    m_MadeBonusSwitch = true;
                    m_MusicPlayer.ChangePitch(1.3f);
                }
                m_BonusTime -= Time.deltaTime;
                if (m_BonusTime <= 0)
                {
                    MainCameraBehaviour.Instance.StopFlash();
                    MainCameraBehaviour.Instance.FlashScreen(0.3f,Color.white,1);
                }
            }
            else if (m_MadeBonusSwitch && MainCameraBehaviour.Instance.ActivateBonusSwitch())
            {
                SwitchBackFromBonusParts();
                m_MadeBonusSwitch = false;
                m_MusicPlayer.ChangePitch(1);
            }
            
            // During any tutorial step, speed and difficulty stay frozen.
            if (m_CurrentTutorial != Tutorials.Nothing)
            {
                return;
            }
            m_CurrentSpeed += GameConstants.GameSpeedAcceleration * (1 + m_Player.ActiveAvatar.AccelerationModifier) * Time.deltaTime;
            if (m_CurrentDifficulty == Difficulty.Easy)
            {
                m_CurrentSpeed = Mathf.Min(m_CurrentSpeed, GameConstants.MaxEasySpeed);
                if (m_Player.GetDistanceTravelled() >= GameConstants.WhatScoreNormalActivatesOn)
                {
                    ++m_CurrentDifficulty;
                }  
            }
            else if (m_CurrentDifficulty == Difficulty.Normal)
            {
                m_CurrentSpeed = Mathf.Min(m_CurrentSpeed, GameConstants.MaxMediumSpeed);

                if (m_Player.GetDistanceTravelled() >= GameConstants.WhatScoreHardActivatesOn)
                {
                    ++m_CurrentDifficulty;
                }
            }
            else
            {
                m_CurrentSpeed = Mathf.Min(m_CurrentSpeed, GameConstants.MaxHardSpeed);
            }
        }
        else
        {
            // Input is cleared while inactive so gestures made during a pause or death are not
            // acted on afterward.
            m_InputHandler.Reset();
        }

    }

    /// <summary>
    /// While WaitingToStart, input is only cleared. Otherwise the player is unpaused each frame and
    /// paused again until the step's gesture arrives.
    /// </summary>
    void UpdateTutorial()
    {
        if (m_CurrentTutorial != Tutorials.WaitingToStart)
        {
            m_Player.Unpause();
            if (!CheckTutorialInput())
            {
                m_Player.Pause();
                m_InputHandler.Reset();
            }
            else
            {
                if (m_CurrentTutorial != Tutorials.InTutorial)
                {
                    // The finished step is remembered so CheckTutorialInput knows which inputs to
                    // clear while InTutorial. After EndOfTutorial it ends the tutorial.
                    m_PreviousTutorial = m_CurrentTutorial;
                    m_CurrentTutorial = Tutorials.InTutorial;
                    if (m_PreviousTutorial == Tutorials.EndOfTutorial)
                    {
                        FinishedTutorial();
                    }
                    for (int i = 0; i < m_GameObservers.Count; ++i)
                    {
                        m_GameObservers[i].HideCurrentTutorial();
                    }
                }
            }
        }
        else
        {
            m_InputHandler.Reset();
        }
    }
    
    void FinishedTutorial()
    {
        // After the tutorial a dash needs two taps; the player gets BaseEnergy and the finished
        // flag is saved.
        m_InputHandler.GetComponent<TapRecognizer>().RequiredTaps = 2;
        m_Player.GiveEnergy(GameConstants.BaseEnergy, false);
        SavedStuff.Instance.FinishTutorial();
        m_CurrentTutorial = Tutorials.Nothing;
    }
    public bool CheckTutorialInput()
    {
        bool toReturn = false;

        // Between steps the player runs freely. After Introduction all input is cleared; after
        // other steps only jump, dash and pile drive or slide are cleared, which leaves track
        // changes usable.
        if (m_CurrentTutorial == Tutorials.InTutorial)
        {
            switch (m_PreviousTutorial)
            {
                case Tutorials.Introduction:
                    m_InputHandler.Reset();
                    break;
                default:
                    m_InputHandler.ResetJump();
                     m_InputHandler.ResetDash();
                    m_InputHandler.ResetPileDriveAndSlide();
                    break;
            }
            return true;
        }
        // For 0.2 seconds after each SetCurrentTutorial call, no gesture counts and the player
        // stays paused.
        m_TutorialPause -= Time.deltaTime;
        if (m_TutorialPause > 0)
        {
            return false;
        }
        switch (m_CurrentTutorial)
        {
            case Tutorials.Strafe:
                toReturn = m_InputHandler.SwipedRight() || m_InputHandler.SwipedLeft();
                break;
            case Tutorials.Introduction:
            case Tutorials.EndOfTutorial:
                // Input is cleared after the tap is read, so the tap that dismisses the text does
                // not also dash in ControlPlayer.
                toReturn = m_InputHandler.Tapped();
                m_InputHandler.Reset();
                break;
            case Tutorials.Dash:
                // The step also passes if the player is already dashing.
                toReturn = m_InputHandler.Tapped() || m_Player.IsDashing();
                break;
            case Tutorials.Jump:
            case Tutorials.DoubleJump1:
            case Tutorials.DoubleJump2:
            case Tutorials.PileDrive1:
            case Tutorials.Kite:
                toReturn = m_InputHandler.SwipedUp();
                break;
            case Tutorials.PileDrive2:
            case Tutorials.Slide:
                toReturn = m_InputHandler.SwipedDown();
                break;
        }
        return toReturn;
    }
    /// <summary>
    /// Handles one gesture per frame in the order up, down, left, right, tap. All input is then
    /// cleared, so other gestures from the same frame are dropped.
    /// </summary>
    void ControlPlayer()
    {
        if (m_Player.IsWaitingToStart())
        {
            return;
        }
        if (m_InputHandler.SwipedUp())
        {
            m_Player.TryJump();
        }
        else if (m_InputHandler.SwipedDown())
        {
            m_Player.TrySlideOrPiledrive();
        }
        else if (m_InputHandler.SwipedLeft())
        {
            // A left swipe raises the track index and a right swipe lowers it.
            m_Player.ChangeTrack(1);
        }
        else if (m_InputHandler.SwipedRight())
        {
            m_Player.ChangeTrack(-1);
        }
        else if (m_InputHandler.Tapped())
        {
            m_Player.TryDash();
        }

        m_InputHandler.Reset();
    }
    public void EnterBonusMode(bool debug = false)
    {
        // If bonus mode is already running, the timer refills to the full bonus time with no new
        // flash, even for a debug call.
        if (m_BonusTime > 0)
        {
            m_BonusTime = PlayerStats.BonusTime;
            return;
        }
        // A debug entry lasts 20 seconds.
        m_BonusTime = debug ? 20 : PlayerStats.BonusTime;
        MainCameraBehaviour.Instance.FlashScreen(0.3f, Color.yellow, 1);
    }

    void SwitchToBonusParts()
    {
        IEnumerator e = m_ActiveLevelPieces.GetEnumerator();
        ConstructedLevelPiece next = null;
        e.MoveNext();
        // The first queued piece, the front of the queue, keeps its pattern; every piece after it
        // gets a bonus pattern of the same length.
        while (e.MoveNext())
        {
            next = e.Current as ConstructedLevelPiece;
            next.ChangePattern(m_LevelPieceFactory.GetBonusPatternForLength(next.RoofPattern.Length));
        }
    }
    void SwitchBackFromBonusParts()
    {
        IEnumerator e = m_ActiveLevelPieces.GetEnumerator();
        ConstructedLevelPiece next = null;
        e.MoveNext();
        bool foundTutorial = false;
        // A front piece shorter than 20 adds one more skip. In total, the first two pieces, or
        // three, keep their bonus patterns, and the rest get patterns for the current difficulty.
        if ((e.Current as ConstructedLevelPiece).Length<20)
        {
            foundTutorial = true;
        }
        e.MoveNext();
        if (foundTutorial)
        {
            e.MoveNext();
        }
        while (e.MoveNext())
        {
            next = e.Current as ConstructedLevelPiece;
            next.ChangePattern(m_LevelPieceFactory.GetPatternForLength(m_CurrentDifficulty, next.RoofPattern.Length));
        }
    }
    void DebugInput()
    {
        if (Input.GetKeyUp(KeyCode.X))
        {
            // Picks a random avatar index from 0 up to the number of PlayerAvataretards names,
            // excluding the upper bound.
            m_ActiveAvatar = UnityEngine.Random.Range(0, Enum.GetNames(typeof(PlayerAvataretards)).Length);
            m_Player.SetActiveAvatar(m_ActiveAvatar);
        }

        if (Input.GetKeyUp(KeyCode.I))
        {
            m_Player.ToggleIndoor();
        }
        if (Input.GetKeyUp(KeyCode.C))
        {
            EnterBonusMode(true);
        }
        if (Input.GetKeyUp(KeyCode.D))
        {
            // The D, K and S keys buy the next upgrade of their type, if one exists.
            Upgrade upgrade = AvailableUpgrades.GetNextUpgrade(UpgradeTypes.DASH);
            if (upgrade != null)
            {
                upgrade.TryBuy();
            }
        }
        if (Input.GetKeyUp(KeyCode.K))
        {
            Upgrade upgrade = AvailableUpgrades.GetNextUpgrade(UpgradeTypes.KITE);
            if (upgrade != null)
            {
                upgrade.TryBuy();
            }
        }
        if (Input.GetKeyUp(KeyCode.S))
        {
            Upgrade upgrade = AvailableUpgrades.GetNextUpgrade(UpgradeTypes.SMASH);
            if (upgrade != null)
            {
                upgrade.TryBuy();
            }
        }
    }
    void UpdateLevelPieces(float aScrollAmount)
    {
        bool needsToSpawnNewPlatform = false;
        // At most one piece leaves the front of the queue per frame. Peek expects the queue to be
        // non-empty.
        if (!m_ActiveLevelPieces.Peek().Active())
        {
            LevelPiece oldLevelPiece = m_ActiveLevelPieces.Dequeue();
            needsToSpawnNewPlatform = true;

            // Only constructed pieces are destroyed; the premade start and tutorial pieces are
            // kept for SpawnInitialLevelPieces to place again.
            if (oldLevelPiece is ConstructedLevelPiece)
            {
                GameObject.Destroy(oldLevelPiece.gameObject);
            }
        }
        IEnumerator e = m_ActiveLevelPieces.GetEnumerator();
        LevelPiece next = null;
        while (e.MoveNext())
        {
            // After the loop, next holds the last queued piece, so new pieces start at its end.
            next = e.Current as LevelPiece;
            next.Scroll(aScrollAmount);
        }
        if (needsToSpawnNewPlatform)
        {
            // For example, a last piece at x 150 with length 40 gives 190, which is below the 200
            // border. A piece of length 30 is placed there, reaching 220, and the loop stops.
            float xPos = next.Position.x + next.Length;
            while (xPos < rightBorder)
            {
                // While bonus time remains, new pieces are drawn at Hard difficulty.
                ConstructedLevelPiece newPiece = m_LevelPieceFactory.GetRandomPiece(m_CurrentDistrict, m_BonusTime>0 ? Difficulty.Hard : m_CurrentDifficulty);
                newPiece.PlaceAtX(xPos);
                m_ActiveLevelPieces.Enqueue(newPiece);
                xPos += newPiece.Length;
            }
        }
    }
    void UpdateSideBuildings(float aScrollAmount)
    {
        bool needsToSpawnNewBuilding = false;
        if (!m_ActiveSideBuildings.Peek().Active())
        {
            m_ActiveSideBuildings.Dequeue();
            needsToSpawnNewBuilding = true;
        }
        IEnumerator e = m_ActiveSideBuildings.GetEnumerator();
        SideBuildings next = null;
        while (e.MoveNext())
        {
            next = e.Current as SideBuildings;
            next.Scroll(aScrollAmount);
        }
        if (needsToSpawnNewBuilding)
        {
            // Only one building is added per removed building, placed at the end of the last one,
            // and only if that last one starts left of the border.
            if (next.Position.x < rightBorder)
            {
                SideBuildings newPrefab = m_LevelPieceFactory.GetSideBuilding();
                newPrefab.PlaceAtX(next.Position.x + next.Length);
                m_ActiveSideBuildings.Enqueue(newPrefab);
            }
        }
    }
    void SpawnInitialLevelPieces()
    {
        // The start piece goes at leftBorder, the tutorial piece after it when needed, and random
        // pieces fill the rest.
        float xPos = leftBorder;

        m_StartPiece.Activate();
        m_StartPiece.PlaceAtX(xPos);
        m_StartPiece.Restart();
        m_ActiveLevelPieces.Enqueue(m_StartPiece);
        xPos+=m_StartPiece.Length;

        float tutstart = 0;

        m_CurrentTutorial = Tutorials.WaitingToStart;
        // The tutorial runs if it is unfinished or forced, unless skipping is set.
        if ((!SavedStuff.Instance.FinishedTutorial || this.GameConstants.ForceTutorial) && !this.GameConstants.SkipTutorialEvenIfNotFinished)
        {
            m_TutorialLevelPiece.Init();
            m_TutorialLevelPiece.Activate();
            m_TutorialLevelPiece.PlaceAtX(xPos);
            m_TutorialLevelPiece.Restart();
            m_ActiveLevelPieces.Enqueue(m_TutorialLevelPiece);

            xPos += m_TutorialLevelPiece.Length;
            tutstart = m_TutorialLevelPiece.Length;

            m_StartPiece.IgnoreStartNode();
        }
        else if (m_TutorialLevelPiece)
        {
            m_TutorialLevelPiece.Deactivate();
            Destroy(m_TutorialLevelPiece.gameObject);
            m_TutorialLevelPiece = null;
        }

        // The fill extends past rightBorder by the tutorial length. For example, a 100-long
        // tutorial fills pieces until x reaches 300.
        while (xPos<rightBorder+tutstart)
        {
            ConstructedLevelPiece newPiece = m_LevelPieceFactory.GetRandomPiece(m_CurrentDistrict, m_CurrentDifficulty);
            newPiece.PlaceAtX(xPos);
            m_ActiveLevelPieces.Enqueue(newPiece);

            xPos += newPiece.Length;
        }


        xPos = leftBorder;
        // Side buildings are filled only up to 165 with the default border of 200.
        while (xPos<rightBorder-35)
        {
            SideBuildings newPrefab = m_LevelPieceFactory.GetSideBuilding();
            newPrefab.PlaceAtX(xPos);
            m_ActiveSideBuildings.Enqueue(newPrefab);

            xPos += newPrefab.Length;
        }
    }
    void DeactivateLevel()
    {
        // Constructed pieces are destroyed and premade ones only deactivated. Both queues are then
        // emptied so the next spawn starts from nothing.
        IEnumerator e = m_ActiveLevelPieces.GetEnumerator();
        while (e.MoveNext())
        {
            (e.Current as LevelPiece).Deactivate();
            if (e.Current is ConstructedLevelPiece)
            {
                Destroy((e.Current as LevelPiece).gameObject);
            }
        }
        e = m_ActiveSideBuildings.GetEnumerator();
        while (e.MoveNext())
        {
            (e.Current as SideBuildings).Deactivate();
        }
        m_ActiveLevelPieces.Clear();
        m_ActiveSideBuildings.Clear();
    }
    public void Reset(bool placeInRoom = false)
    {
        m_HidInGameGUI = false;
        m_DidGameOverStuff = false;
        // The old level is cleared and the factory reset before new pieces are spawned.
        DeactivateLevel();
        m_CurrentSpeed = GameConstants.GameStartSpeed;
        m_LevelPieceFactory.Reset();

        m_CurrentDistrict = District.Normal;
        m_CurrentDifficulty = Difficulty.Easy;
        SpawnInitialLevelPieces();
        m_MusicPlayer.ChangePitch(1);
        // With placeInRoom the player returns to the room with menu music; otherwise the room is
        // hidden and the player respawns straight into a run.
        if (placeInRoom)
        {
            m_MusicPlayer.ChangeMusic(MusicTypes.MenuMusic);
            PlacePlayerInRoom();
        }
        else
        {
            m_Apartment.gameObject.SetActive(false);
            m_MusicPlayer.ChangeMusic(MusicTypes.InGameMusic);
            m_Player.Spawn(m_PlayerSpawnPoint);
        }
        
        m_CollisionHandler.Reset();

        // Ends any bonus mode without swapping patterns back, since the level was just rebuilt.
        m_MovedSinceLast = m_BonusTime = 0;
        m_MadeBonusSwitch = false;
        m_InputHandler.Reset();
        MainCameraBehaviour.Instance.StopFlash();
        GC.Collect();
    }
    bool GameActive()
    {
        // Play counts as active only when the player is not dying, not waiting to start, and the
        // game is not paused.
        return !m_Player.IsDying() && !m_Paused && !m_Player.IsWaitingToStart();
    }
    public float GetLeftScreenBorderX()
    {
        return leftBorder;
    }
    public float GetTrackZ(int index)
    {
        // Index 0 to 2, mapping to z offsets -3, 0 and 3.
        return m_TrackOffsets[index];
    }
    public int GetClosestTrack(float value)
    {
        // The strict < keeps the lower index on a tie. For example, 1.5 gives distances 4.5, 1.5
        // and 1.5, which returns 1, while 2 returns 2.
        float lowest = float.PositiveInfinity;
        int index = 0;
        for (int i = 0; i < 3; ++i)
        {
            if (Math.Abs(value - m_TrackOffsets[i])<lowest)
            {
                index = i;
                lowest = Math.Abs(value - m_TrackOffsets[i]);
            }
        }
        return index;
    }
    public Quaternion GetRupeeRotation()
    {
        return m_RupeeRotation;
    }

    public void TogglePause()
    {
        // Pausing is ignored while the player waits to start.
        if (m_Player.IsWaitingToStart())
        {
            return;
        }
        m_Paused = !m_Paused;
        if (m_Paused)
        {
            m_Player.Pause();
            GC.Collect();
        }
        else
        {
            GC.Collect();
            m_Player.Unpause();
        }
        // Time scale 0 freezes time-scaled updates while paused, and resuming sets it to 1.
        Time.timeScale = (m_Paused ? 0 : 1);
    }
    public bool IsPaused()
    {
        return m_Paused;
    }
    public void PickedUpPitchedPickup()
    {
        // For example, three pickups within 0.5 seconds give 1.15, and each pickup restarts the
        // reset timer.
        m_CurrentPickupPitch += GameConstants.PitchAddPerPickup;
        m_CurrentPickupPitch = Mathf.Min(m_CurrentPickupPitch, GameConstants.MaxPickupPitch);
        m_PitchedPickupResetTime = GameConstants.SecondsBetweenPitchReset;
    }
    public float GetPickupPitch()
    {
        return m_CurrentPickupPitch;
    }

    public void SetCurrentTutorial(Tutorials aTutte)
    {
        // The dash button is shown only during the Dash step and is re-enabled when the tutorial
        // ends.
        if (m_CurrentTutorial == Tutorials.Dash)
        {
            NGUI_InGameHud.Instance.DisableDashButton();
        }
        if (aTutte == Tutorials.Dash)
        {
            NGUI_InGameHud.Instance.EnableDashButton();
        }
        // Introduction and EndOfTutorial steps take a single tap and stop any dash; other steps
        // need two taps.
        if (aTutte == Tutorials.Introduction || aTutte == Tutorials.EndOfTutorial)
        {
            m_Player.StopDash(false);
            m_InputHandler.GetComponent<TapRecognizer>().RequiredTaps = 1;
        }
        else
        {
            m_InputHandler.GetComponent<TapRecognizer>().RequiredTaps = 2;
        }
        m_CurrentTutorial = aTutte;
        if (m_CurrentTutorial == Tutorials.Nothing)
        {
            NGUI_InGameHud.Instance.EnableDashButton();
        }
        // Starts the grace period checked in CheckTutorialInput.
        m_TutorialPause = 0.2f;
    }

    public Transform PooledRoofObjectsGarage{get{return m_PooledRoofObjectsTransform;}}
    public Transform PooledRoofComponentsGarage{get{return m_PooledRoofComponentsTransform;}}
    public float CurrentSpeed{get{return m_CurrentSpeed;}}
    public float PlayerX { get { return m_PlayerX; } }


    public void ActivateSlowMotion(float a_TimeToSlowmote)
    {
        Time.timeScale = Instance.GameConstants.SlowMotionTimeScale;
        m_SlowMotionTime = a_TimeToSlowmote;
    }

    void SetPickupsRotation()
    {
        m_RupeeRotationTimer += Time.deltaTime;
        // Turns 180 degrees per second about the up axis, so after 0.5 seconds of game time the
        // rotation is 90 degrees; every rupee reads this shared value.
        m_RupeeRotation = Quaternion.AngleAxis(m_RupeeRotationTimer * 180, Vector3.up);
    }

#region private_vars
    private Player m_Player = null;
    public GameConstants GameConstants;
    private LevelPieceFactory m_LevelPieceFactory = new LevelPieceFactory();

    Queue<LevelPiece> m_ActiveLevelPieces = new Queue<LevelPiece>();
    Queue<SideBuildings> m_ActiveSideBuildings = new Queue<SideBuildings>();

    float m_RupeeRotationTimer;
    float m_MovedSinceLast=0;

    float leftBorder;
    public float rightBorder=200;
    float m_SlowMotionTime;

    public UnityEngine.GUIText DebugText;
    public AvailableUpgrades AvailableUpgrades = new AvailableUpgrades();
    public UpgradableStats PlayerStats = new UpgradableStats();
    CollisionHandler m_CollisionHandler;
    Vector3 m_PlayerSpawnPoint;
    PremadeLevelPiece m_StartPiece;
    TutorialLevelPiece m_TutorialLevelPiece;
    /// <summary>
    /// Track z offsets in order, looked up by GetTrackZ and searched by GetClosestTrack.
    /// </summary>
    List<float> m_TrackOffsets = new List<float>(3) { -3, 0, 3 };
    bool m_Paused;
    District m_CurrentDistrict;
    Difficulty m_CurrentDifficulty;
    Quaternion m_RupeeRotation;
    static Game m_Instance = null;
    /// <summary>
    /// The first entry receives HideInGameGUI and GameOver.
    /// </summary>
    List<IGUIGameObserver> m_GameObservers = new List<IGUIGameObserver>();

    GameObject m_Apartment;
    static int m_ActiveAvatar;
    bool m_CreatedStuff = false;
    float m_CurrentSpeed;
    float m_PlayerX;
    Transform m_PooledRoofObjectsTransform;
    Transform m_PooledRoofComponentsTransform;

    /// <summary>
    /// Also set to WaitingToStart by each SpawnInitialLevelPieces call; SetCurrentTutorial moves it
    /// on.
    /// </summary>
    Tutorials m_CurrentTutorial = Tutorials.WaitingToStart;
    Tutorials m_PreviousTutorial = Tutorials.WaitingToStart;

    float m_CurrentPickupPitch = 1;
    /// <summary>
    /// Counts down during active play; on reaching zero it resets the pickup pitch to 1.
    /// </summary>
    float m_PitchedPickupResetTime;
    float m_TutorialPause = 0;
    float m_BonusTime = 0;
    bool m_DidGameOverStuff = false;
    bool m_HidInGameGUI = false;

    MusicPlayer m_MusicPlayer;
    GameObject m_LoadingText;

    float m_MoveBack = 0;
    bool ranFixedUpdate=false;
    bool m_MadeBonusSwitch = false;

    /// <summary>
    /// Static, so it is shared by every Game instance and set in Init.
    /// </summary>
    static InputHandler m_InputHandler = null;
    #endregion
}
