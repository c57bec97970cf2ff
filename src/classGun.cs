/*
 * Runs a single persistent player object that carries the whole game: immediate-mode menus, level
 * setup, aiming, firing, reloading, death, and the win and lose screens. Awake fixes the frame
 * rate and UI scale. Start loads saved progress from PlayerPrefs and configures the current gun.
 * The menu flow in OnGUI picks a level and two guns, then InitializeLevelParameters loads the
 * scene and binds five bullet helpers. During play, Update turns touch, mouse or accelerometer
 * input into aim angles and button flags, and LateUpdate fires while the trigger flag is set.
 * Coroutines time shots, reloads, recoil and death, and Update watches the static health,
 * EnemyCount, winCase and loseCase fields to end a level once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class classGun : MonoBehaviour
{
	public GameObject IAPHelper;

	/// <summary>
	/// Alpha of the full-screen damage overlay drawn in OnGUI. Update lowers it by 0.01 per frame,
	/// so a value of 1 fades out in 100 frames, about 2.5 s at the 40 fps set in Awake.
	/// </summary>
	public static float textureDamageAlpha = 0;
	/// <summary>
	/// Alpha of the death overlay. playerDeath raises it in 100 steps of 0.008 to 0.8, and
	/// InitializeLevelParameters resets it to 0.
	/// </summary>
	public float textureDeathAlpha = 0;
	public float textureBlackAlpha = 0;
	public Texture Cross1;
	/// <summary>
	/// Set per level in InitializeLevelParameters. shotBullet sets it to true on the first
	/// unsilenced shot.
	/// </summary>
	public static bool alarm = false;
	/// <summary>
	/// Reset to 100 at each level start. Update starts playerDeath the first frame it is 0 or less,
	/// and OnGUI draws it in red at 20 or below.
	/// </summary>
	public static int health = 100;
	
    //number of enemies
	public static int EnemyCountTotal;
	/// <summary>
	/// Kill counter reset per level. Update starts LevelWin once it reaches EnemyCountTotal.
	/// </summary>
	public static int EnemyCount = 0;
	
    /// <summary>
    /// While true, Update skips joystick and aiming input and OnGUI hides the gameplay buttons. It
    /// becomes false only when a level finishes loading or the game is unpaused.
    /// </summary>
    public static bool gameStoped = true;
	
    /// <summary>
    /// Per-level value assigned in each block of InitializeLevelParameters.
    /// </summary>
    public static float enemyScatter = 0;
	/// <summary>
	/// Maximum random deviation in degrees that shotBullet adds to the bullet direction on each
	/// axis, drawn from [-scatter, +scatter]. It is set per gun in InitializeGunAttributes.
	/// </summary>
	public float scatterVert = 0;
	public float scatterHor = 0;
	
    public GameObject Scope;
	public GameObject ScopeCamera;
	public GameObject ScopeHole;
	public Transform Reticle;
	/// <summary>
	/// The ...Switch arrays hold two entries, one per carried gun. The Engage button copies them
	/// from the full per-gun arrays at index chosenGun[0] and chosenGun[1].
	/// </summary>
	public Material[] scopeMaterialsSwitch;
	public Material[] scopeMaterials;
	public Material[] reticleMaterialsSwitch;
	public Material[] reticleMaterials;
	public Material[] reticleLightMaterialsSwitch;
	public Material[] reticleLightMaterials;
	/// <summary>
	/// Indexed by gun index (gunType - 1). ScopesToSwitch holds the two scope transforms picked for
	/// the level, and their renderers are toggled to show the active one.
	/// </summary>
	public Transform[] ScopesTransforms;
	public Transform[] ScopesToSwitch;
	/// <summary>
	/// Extra upward offset for the ammo strip in OnGUI, 160 design pixels while the joystick is
	/// shown so the two do not overlap.
	/// </summary>
	public float compensate;
	/// <summary>
	/// Records which of the two carried guns is active. SwitchWeapon reads it to choose the slot to
	/// show, then inverts it.
	/// </summary>
	public bool switchCase = false;
	public bool pauseMenuOn;
	
	public Texture btnMedal;
	public Texture textAllLevels;

	
	public GameObject bulletBody;
    public Texture[] texTips;
    public Texture textNext;
    public int tipNumber = 0;

    /// <summary>
    /// Control mode: 0 aims with the accelerometer and 1 with the on-screen joystick. It is
    /// persisted under "isJoistickOn".
    /// </summary>
    public int joystickOn = 0;
    /// <summary>
    /// Start and the options buttons keep this at one of the three presets 0.2, 0.9 or 1.9. Exact
    /// float comparisons with those literals drive the option radio marks.
    /// </summary>
    public float sensetivity = 0.8f;
    /// <summary>
    /// Sign applied to vertical accelerometer aiming: 1 is normal and -1 is inverted. Any other
    /// loaded value is reset to 1 in Start.
    /// </summary>
    public float accelInverse = 1.0f;

    //Joystick resources
    public Texture areaTexture;
    public Texture touchTexture;

    //Joystick
    private Vector2 _joystickCenter;
    /// <summary>
    /// _smoothing is the per-second decay rate ResetJoystick applies to each axis of joyTouch. The
    /// _joystickIndex field below holds the fingerId steering the joystick, or 1 for the mouse, and
    /// -1 while no finger holds it.
    /// </summary>
    [SerializeField]
    private Vector2 _smoothing = new Vector2(20.0f, 20.0f);
    //как быстро будет возвращаться пальчик в центр, когда выпустим джойстик 
    private int _joystickIndex = -1;
    /// <summary>
    /// Set when the joystick finger lifts. It stays true while ResetJoystick eases joyTouch back
    /// toward the centre, and ResetJoystick clears it once the offset is near zero.
    /// </summary>
    private bool _enaReset = false;
    private bool _enaZoom = false;
    
    /// <summary>
    /// Overwritten in Start with 90 design pixels from the bottom-left corner. zoneRadius,
    /// touchSize and deadZone are divided by uiScaleFactor once in Start, so they are screen pixels
    /// from then on.
    /// </summary>
    public Vector2 joystickPosition = new Vector2(10, 10);
    //позиция центра джойстика (левый-нижний угол)
    public Vector2 speed = new Vector2(2, 100);
    //скорость движения 
    public float zoneRadius;
    //радиус центра джойстика
    public float touchSize;
    //радиус пальчика
    public float deadZone;
    //радиус мёртвой зоны
    public float touchSizeCoef;

    /// <summary>
    /// Recomputed each frame in Update as 0.05 × sensetivity and applied to joyTouch in joystick
    /// mode.
    /// </summary>
    public float joySensitivity;
    /// <summary>
    /// joystickAxis is the dead-zone-corrected offset normalised by the usable radius.
    /// joystickValue is that axis scaled by speed. Both are computed in UpdateJoystick, while
    /// aiming in Update reads joyTouch directly.
    /// </summary>
    protected Vector2 joystickAxis;
	protected Vector2 joystickValue;
	/// <summary>
	/// Finger offset from _joystickCenter in screen pixels, clamped by OnTouchDown to zoneRadius -
	/// touchSizeCoef. It is static, so it is shared by every instance.
	/// </summary>
	static public Vector2 joyTouch;
    //текущая позиция джойстика относительно центра

	public GameObject explosion1;
    public GameObject Sphere;
	/// <summary>
	/// Ratio of the 480-pixel design height to the real screen height. Layout values are divided by
	/// it to convert design pixels to screen pixels. For example, a 960-pixel-tall screen gives
	/// 0.5, so 90 design pixels become 180.
	/// </summary>
	static public float uiScaleFactor;
	public float updateInterval = 0.5f;
	private float accum;
	private int frames;
	private float timeleftFps;
	public float fps;
	/// <summary>
	/// Recoil strength used by gunShake. It is set per gun in InitializeGunAttributes.
	/// </summary>
	public float shakeAmplitude = 0.02f;
	
	public Texture veniette;
	public Texture textureDamage;
    public Texture textureDeath;
    public Texture textureBlack;

    public Texture texTimerBG;
    public Texture texScoreBG;
    public Texture BGgreen;
    public Texture BGred;
    public Texture texButtonsFire;
    public Texture texButtonsReload;
    public Texture texButtonsBag;
    public Texture texButtonsPause;
    public Texture texButtonsUnpause;
    public Texture texButtonsArrowR;
    public Texture texButtonsArrowL;

    public Texture textGamePaused;
    public Texture textGetMore;
    public Texture textTooBad;
    public Texture textGoodJob;
    public Texture textYou;

    public Texture texButtonsRepeat;
    public Texture texButtonsNext;
	public Texture texButtonsMain;
    public Texture texButtonsOptionsSmall;
	public AudioClip[] soundFireSlots;
	public AudioClip[] soundReloadSlots;
	public AudioClip soundHitMetal;
	public AudioClip click;
	public AudioClip triggerEmpty;
	public AudioClip soundSwitch;
	public Texture[] gunSight;
	public Texture[] gunSightLight;

    
    /// <summary>
    /// Always set to gunType - 1 by InitializeGunAttributes.
    /// </summary>
    public int sightType = 1;
	/// <summary>
	/// These static gun flags are rewritten by InitializeGunAttributes for the current gun. hasZoom
	/// and hasLight gate the zoom and illumination buttons, and FOVlower and FOVhigher bound the
	/// zoom.
	/// </summary>
	public static bool isScoped;
	public static bool hasZoom;
    public static float FOVlower;
    public static float FOVhigher;
    public static int zoomLevels;
	public static bool hasLight;
    
       	
	//scope and reticle parameters
	public bool isSilenced;

	/// <summary>
	/// Field of view given to the scope camera when a gun is set up. It is also the starting point
	/// for zoom.
	/// </summary>
	public static float scopeFOV;
	
	/// <summary>
	/// Rounds per magazine. OnGUI only draws an ammo background for capacities 30, 20, 10 and 1,
	/// which are the values InitializeGunAttributes uses.
	/// </summary>
	public int magazineCapacity;
	public float weaponReloadTime;
	public float gunPatterning;
	
	//gun parameters
	public float shotDelay;	
	/// <summary>
	/// storeOn shows the store panel in OnGUI. lightOn records whether the reticle was last
	/// switched to its illuminated material.
	/// </summary>
	public bool storeOn = false;
	public bool lightOn = false;
	
	//ammunition-related
	public Texture texRounds;
	public Texture texRoundsBG30;
	public Texture texRoundsBG20;
	public Texture texRoundsBG10;	
	public Texture texRoundsBG1;	
	/// <summary>
	/// Geometry of the ammo strip. roundsClipFactor is the height in design pixels hidden from the
	/// top of the 180-pixel strip as rounds are spent.
	/// </summary>
	public float roundsClipFactor;
	public float roundsPercent;
	public float roundsTexSizeY;	
	public float roundsTexSizeX;
	public float roundsPosX;
	public float roundsPosY;
	
	/// <summary>
	/// Rounds left. nextRound decrements it and GunReload refills it to magazineCapacity.
	/// </summary>
	public int magazineAmmo;
    public Texture MainBG;
    public Texture MenuWinBG;
    public Texture MenuLoseBG;
    public Texture btnPlay;
    public Texture btnEngage;
    public Texture btnNext;
    public Texture btnIllum;
    public Texture btnZoom;
    public Texture btnSelectJoystick;
    public Texture btnSelectAccel;
    public Texture btnSensetivity;
    public Texture btnRadio;
    public Texture btnOptions;
    public Texture btnStore;
    public Texture menuBG;
    public Texture menuBagLine;
    public Texture optionsMenuBG;
    public Texture menuBagPrimary;
    public Texture menuBagSecondary;

    public Texture btnPurchaseGuns;
    public Texture btnPurchaseLevels;
    public Texture btnGunsPurchased;
    public Texture btnLevelsPurchased;

    public Texture[] levelPages;
    public Texture firstMenuBG;
    public Texture loadingBG;
    public Texture btnExit;
    public Texture btnBack;
    public Texture btnGoToStore;
    
    /// <summary>
    /// btnGun and btnGunLocked are indexed by gun index (gunType - 1). Index 12 in chosenGun marks
    /// an empty slot and is never used to index btnGun.
    /// </summary>
    public Texture[] btnGun;
    public Texture[] btnGunLocked;
    /// <summary>
    /// Maps a bag-menu slot (page × 3 - 3 up to page × 3 - 1) to the gunType it selects.
    /// </summary>
    public int[] gunSlots;
    /// <summary>
    /// pageNumber is 1-based, with three guns per page, bounded by 1 and pageNumberMax through the
    /// arrow buttons.
    /// </summary>
    public int pageNumber = 1;
    public int pageNumberMax = 4;
    public int[] gunUnlocked;

    public int gunType = 1;
    /// <summary>
    /// The two carried guns as 0-based gun indices, or 12 for an empty slot. Engage is only offered
    /// when neither entry is 12.
    /// </summary>
    public int[] chosenGun;
    public int awardGun1;
    public int awardGun2;
    public int awardGun3;
    /// <summary>
    /// Level number chosen by the Next button after a win. unlockLevel marks index nextLevel - 1 in
    /// targetUnlocked.
    /// </summary>
    public int nextLevel;
    public bool mainMenuOn = true;
    public bool firstMenuOn = true;
    public bool optionsMenuOn = false;
    public bool ingameOptionsMenuOn = false;
    /// <summary>
    /// Added to the accelerometer's y reading so the device rests still when tilted, not when flat.
    /// For example, a y reading of -0.6 plus 0.6 gives no vertical movement.
    /// </summary>
    public float deviceAngle;
    public bool targetMenuOn = false;
    public Texture[] btnTarget;
    public Texture[] btnTargetLocked;
    public Texture[] missionDiscription;
    
    /// <summary>
    /// targetSlots maps a level-page slot to the levelNumber it starts, three per page, indexed the
    /// same way as targetUnlocked.
    /// </summary>
    public int[] targetSlots;
    public int[] targetUnlocked;
    public int targetPageNumber;
    public int targetPageNumberMax;
    /// <summary>
    /// Offsets in design pixels subtracted from the screen centre to place each mission button on
    /// its page.
    /// </summary>
    public int[] missionButtonsPosX;
    public int[] missionButtonsPosY;
    public bool caseTwoMisiionsPerPage;
    
	public bool bagOn;
	
	public bool missionLegendOn = false;
	
	public bool completeOn;
	
	
    /// <summary>
    /// Counts elapsed seconds from 0 to 59 in countdownTimer, rolling over into timeLeftMinutes.
    /// Both are reset when a level loads.
    /// </summary>
    public int timeLeft;
    public int timeLeftMinutes;
    public int timeGiven;
    public int pointsScoredTotal = 0;
    public int pointsScored;
    public int pointsNeeded;
    public bool levelPassed = false;

	public static bool isPaused = false;
	public bool isLoading = false;
	
	/// <summary>
	/// Selects the per-level block in InitializeLevelParameters and the scene name "Level_" +
	/// levelNumber. It also indexes missionDiscription as levelNumber - 1.
	/// </summary>
	public int levelNumber = 1;
	/// <summary>
	/// When levelNumber equals this, the win screen hides Next and unlockLevel does nothing.
	/// UnlockLevels sets it to 10.
	/// </summary>
	public int lastLevel = 0;
	public bool targetWasShot = false;
	public bool hostageWasShot = false;
	
	public int scopeSpriteResX;
	public int scopeSpriteResY;
	public float textureX; 
	public float textureY;
	public float reservePixelsForShake;
	public float textureYscopeOn;
	public float textureYscopeOff;
	
	public bool isShaking = false;
	public GUIStyle mySkin;
	public GUIStyle skinSmallWhiteText;
	public GUIStyle greenText;
	public GUIStyle redText;
	public GUIStyle grayText;
	
	public classShotFlash childFlashScript;
	public classScope childScopeScript;
	
	public bool triggerOn = false;
	public bool isBusy = false;
	public bool gunOn = true;
	public bool hostageDown;
	public float angleHor;
	public float angleVert;
	public float moveHor;
	public float moveVert;
	
	/// <summary>
	/// Clamp limits in degrees for angleHor (left/right) and angleVert (up/down), set per level.
	/// Negative pitch looks up, so lockAngleUp is the negative bound.
	/// </summary>
	public float lockAngleUp;
	public float lockAngleDown;
	public float lockAngleRight;
	public float lockAngleLeft;
	public bool isPlayerDead;
	public bool isPlayerHidden;
	/// <summary>
	/// iHide is the number of frames Unhide spends rising. iDeath is the number of 0.03 s steps
	/// playerDeath spends falling.
	/// </summary>
	public int iHide;
    public int iDeath;
	public Vector3 playerInitialPos;
	public Quaternion playerInitialRot;
	
	public float perfectHeight;


	public bool purchasingLevels = false;
	public bool purchasingGuns = false;
	
	/// <summary>
	/// 1 once every gun has been unlocked, persisted under "allGunsOpen". Because gunUnlocked
	/// itself is not saved, Start and the Play button call UnlockGuns again when this is 1.
	/// </summary>
	public int gunsOpen = 0;
	public int levelsOpen = 0;
	
	public bool HasGuns;
	public bool GunsPurchased;
	public bool LevelsPurchased;
	
	public Transform ButtonBuy;
	
	public List<string> purchasedItems = new List<string>(new string[0]);
	public string _label;
	
	public string gunsFound;
	
	/// <summary>
	/// Five pooled bullet objects found by name after each level loads. shotBullet aims the next
	/// one in turn and starts its shotBullet1 coroutine.
	/// </summary>
	public Transform[] SphereHelper;
	public classSphereHelper[] SphereScript;
	
	/// <summary>
	/// True when both carried guns share one scope transform. This hides the bag button and blocks
	/// the switch touch zone.
	/// </summary>
	public bool sameGunCase = false;
	public bool timerStopped = true;
	public float frequency;
	public Vector3 gunPrevPos;
	public Vector3 gunPrevRot;
	public RaycastHit hit0;
	public Ray ray0;
	public RaycastHit hit;
	public Ray ray;
	public float bulletFlyTime;
	/// <summary>
	/// Index of the next SphereHelper to fire, cycling 0, 1, 2, 3, 4, 0.
	/// </summary>
	public int helperOrder=0;
	public bool shelter = false;
	/// <summary>
	/// one-shot latches checked in Update so each end-of-level coroutine starts only once per
	/// level: once for death, once2 for the kill count, once3 for loseCase and once4 for winCase.
	/// InitializeLevelParameters clears the four.
	/// </summary>
	public int once = 0;
	public int once2 = 0;
	public int once3 = 0;
	public int once4 = 0;
	public int once5 = 0;
	public float handShakingAmp;
	
	//lose-win cases
	public static bool loseCase;
	/// <summary>
	/// When set, these static flags make Update start LevelLose or LevelWin.
	/// InitializeLevelParameters clears them at each level start.
	/// </summary>
	public static bool winCase;
	
	 
    public float width = 0;
    public float height = 0;
    

    public void Awake()
    {
        // Caps the frame rate at 40, which also sets the pace of every per-frame step in this
        // class, such as the damage fade and the accelerometer aim.
        Application.targetFrameRate = 40;
        perfectHeight = 480;
        // For example, a 720-pixel-tall screen gives 480 / 720 ≈ 0.667, so a 90-pixel design
        // offset becomes 135 screen pixels.
        uiScaleFactor = perfectHeight / Screen.height;
        // Keeps this object alive across Application.LoadLevel, so menus, progress and the gun rig
        // survive every level load.
        DontDestroyOnLoad(transform.gameObject);
		
    }
	
	// Use this for initialization
	public void Start ()
	{
		// Loads saved progress and settings first so the checks below can validate them.
		LoadGunsAndLevels();
		magazineAmmo = 100;
		shotDelay = 0.08f;
		EnemyCountTotal = 100;
		
		scatterVert =0;
		scatterHor = 0;
		playerInitialPos = transform.position;
		playerInitialRot = transform.rotation;
		Scope = GameObject.Find("Scope");
		ScopeCamera = GameObject.Find("CameraScope");
		ScopeHole = GameObject.Find("ScopeHole");
		Reticle = transform.Find("Scope").transform.Find("Reticle");

        // PlayerPrefs returns 0 for a missing key, so on first run the sensitivity becomes 0.9 and
        // accelInverse becomes 1. Any value other than the three presets is coerced back to 0.9.
        if (sensetivity != 0.9f && sensetivity != 0.2f && sensetivity != 1.9f)
            sensetivity = 0.9f;
        if (accelInverse != -1.0f)
            accelInverse = 1.0f;
        // Places the joystick centre 90 design pixels from the left and bottom edges. Touch
        // coordinates grow upward from the bottom, while OnGUI flips y when drawing.
        joystickPosition = new Vector2(90 / uiScaleFactor, 90 / uiScaleFactor);
        _joystickCenter = joystickPosition;
        _enaReset = false;
        // Converts the joystick radii from design pixels to screen pixels once. Start runs once
        // for this persistent object, so the division is not repeated.
        zoneRadius = zoneRadius / uiScaleFactor;
        touchSize = touchSize / uiScaleFactor;
        deadZone = deadZone / uiScaleFactor;

        deviceAngle = 0.6f;
		

		gameStoped = true;
		
		// Looks up the flash and scope scripts on child objects.
		childFlashScript = (classShotFlash)GetComponentInChildren(typeof(classShotFlash));
		childScopeScript = (classScope)GetComponentInChildren(typeof(classScope));
		
		// Needs ScopeCamera, found above, because every gun block writes its fieldOfView.
		InitializeGunAttributes();
		
		
		roundsPercent = 100;
		roundsTexSizeY = 180;
		roundsTexSizeX = 33;
		roundsPosX = 14;
		// Places the ammo strip 296 design pixels below the top of the screen.
		roundsPosY = Screen.height - 296 / uiScaleFactor;
		
		// Starts the elapsed-time clock. It runs for the life of the object and only stops
		// counting while isPaused is true.
		StartCoroutine(countdownTimer());
		if (gunsOpen == 1) UnlockGuns();
	}
	
	/// <summary>
	/// Shows the loading overlay for 2 s, moves ButtonBuy to local x 0, then opens the store panel.
	/// ExitStore reverses this by moving it to x -1000 and returning to the first menu.
	/// </summary>
	public IEnumerator InitializeStore()
	{
		isLoading = true;
		yield return new WaitForSeconds(2f);
		ButtonBuy.localPosition = new Vector3(0, ButtonBuy.localPosition.y, ButtonBuy.localPosition.z);
		storeOn = true;
		isLoading = false;
	}
	
	public IEnumerator ExitStore()
	{
		isLoading = true;
		yield return new WaitForSeconds(2f);
		ButtonBuy.localPosition = new Vector3(-1000, ButtonBuy.localPosition.y, ButtonBuy.localPosition.z);
		isLoading = false;
		storeOn = false;
		firstMenuOn = true;
	}
	
    /// <summary>
    /// Persists gunsOpen = 1 and then unlocks gun indices 1 to 11. Index 0 keeps its inspector
    /// value.
    /// </summary>
    public void UnlockGuns()
    {
		gunsOpen = 1;
		SaveGunsAndLevels();
        for (int i = 1; i < 12; i++)
            gunUnlocked[i] = 1;
    }
    /// <summary>
    /// Unlocks level indices 1 to 11, sets lastLevel to 10, and saves.
    /// </summary>
    public void UnlockLevels()
    {
        for (int i = 1; i < 12; i++)
			targetUnlocked[i] = 1;
		lastLevel = 10;
		levelsOpen = 1;
		SaveGunsAndLevels();
    }
    
    /// <summary>
    /// Unlocks the level that follows the current one. For example, winning level 2 (nextLevel 4)
    /// sets targetUnlocked[3]. Nothing is unlocked when levelNumber is lastLevel or 0, but the
    /// settings are still saved.
    /// </summary>
    public void unlockLevel()
	{
		if (levelNumber != lastLevel && levelNumber != 0) targetUnlocked[nextLevel - 1] = 1;
		SaveGunsAndLevels();
	}
	/// <summary>
	/// Saves targetUnlocked[0] to [9] as keys "isLevel_1_unlocked" to "isLevel_10_unlocked", along
	/// with the gun flag and the control settings.
	/// </summary>
	public void SaveGunsAndLevels()
	{
		PlayerPrefs.SetInt("allGunsOpen", gunsOpen);
		PlayerPrefs.SetInt("isLevel_1_unlocked", targetUnlocked[0]);
		PlayerPrefs.SetInt("isLevel_2_unlocked", targetUnlocked[1]);
		PlayerPrefs.SetInt("isLevel_3_unlocked", targetUnlocked[2]);
		PlayerPrefs.SetInt("isLevel_4_unlocked", targetUnlocked[3]);
		PlayerPrefs.SetInt("isLevel_5_unlocked", targetUnlocked[4]);
		PlayerPrefs.SetInt("isLevel_6_unlocked", targetUnlocked[5]);
		PlayerPrefs.SetInt("isLevel_7_unlocked", targetUnlocked[6]);
		PlayerPrefs.SetInt("isLevel_8_unlocked", targetUnlocked[7]);
		PlayerPrefs.SetInt("isLevel_9_unlocked", targetUnlocked[8]);
		PlayerPrefs.SetInt("isLevel_10_unlocked", targetUnlocked[9]);

        PlayerPrefs.SetInt("isJoistickOn", joystickOn);
        PlayerPrefs.SetFloat("Sensetivity", sensetivity);
        PlayerPrefs.SetFloat("Inverted", accelInverse);
	}
	
	
	/// <summary>
	/// Level 1 is always unlocked. The others read 0 from PlayerPrefs until saved, so a fresh
	/// install opens only level 1.
	/// </summary>
	public void LoadGunsAndLevels()
	{
		gunsOpen = PlayerPrefs.GetInt("allGunsOpen");
		targetUnlocked[0] = 1;
		targetUnlocked[1] = PlayerPrefs.GetInt("isLevel_2_unlocked");
		targetUnlocked[2] = PlayerPrefs.GetInt("isLevel_3_unlocked");
		targetUnlocked[3] = PlayerPrefs.GetInt("isLevel_4_unlocked");
		targetUnlocked[4] = PlayerPrefs.GetInt("isLevel_5_unlocked");
		targetUnlocked[5] = PlayerPrefs.GetInt("isLevel_6_unlocked");
		targetUnlocked[6] = PlayerPrefs.GetInt("isLevel_7_unlocked");
		targetUnlocked[7] = PlayerPrefs.GetInt("isLevel_8_unlocked");
		targetUnlocked[8] = PlayerPrefs.GetInt("isLevel_9_unlocked");
		targetUnlocked[9] = PlayerPrefs.GetInt("isLevel_10_unlocked");

        joystickOn = PlayerPrefs.GetInt("isJoistickOn");
        sensetivity = PlayerPrefs.GetFloat("Sensetivity");
        accelInverse = PlayerPrefs.GetFloat("Inverted");
	}
    
    /// <summary>
    /// Saves progress and settings, waits 0.5 s, then quits the application.
    /// </summary>
    public IEnumerator SaveAndClose() 
	{
		SaveGunsAndLevels();
		yield return new WaitForSeconds(0.5f);
		
    	
		Application.Quit(); 
    }
	
	/// <summary>
	/// After 0.5 s, shows the loading overlay for 1 s while returning to the first main-menu page.
	/// </summary>
	public IEnumerator InitializeMainMenu()
	{
        yield return new WaitForSeconds(0.5f);
		isLoading = true;
        mainMenuOn = true;
        
		firstMenuOn = true;
		targetMenuOn = false;
		yield return new WaitForSeconds(1f);		
		isLoading = false;
	}
	
	//extract from LevelParameters
	public IEnumerator InitializeLevelParameters()
	{
		// Compares the two scope transforms chosen just before this coroutine was started by
		// Engage.
		if (ScopesToSwitch[0] == ScopesToSwitch[1]) {sameGunCase = true;}
			else {sameGunCase = false;}
		
		// Resets per-level state: alive, full health, no kills, cleared end-of-level latches and
		// flags, and the player back at its saved start pose.
		isLoading = true;
		isPlayerDead = false;
		EnemyCount = 0;
        once = 0;
        once2 = 0;
        once3 = 0;
        once4 = 0;
        health = 100;
		
		loseCase = false;
		winCase = false;
		
    	transform.position = playerInitialPos;
    	transform.rotation = playerInitialRot;
		
		
		textureBlackAlpha = 0;
		textureDeathAlpha = 0;
		
		

		// Per-level table of alarm state, aim limits, starting aim, kill target, death length and
		// award values. A levelNumber without a block here keeps whatever the previous level set.
		if (levelNumber == 1)
		{
		    alarm = false;
			EnemyCountTotal = 16;	//Needed for victory
			lockAngleDown = 30;
			lockAngleUp = -35;
			lockAngleRight = 25;
			lockAngleLeft = -25;
			angleVert = -7;	
			angleHor = 0;
			enemyScatter = 0.5f;
			timeGiven = 0;//time in seconds
            iDeath = 20;
			
			awardGun1 = 0; awardGun2 = 3; awardGun3 = 4;
			nextLevel = 2;
		}
		if (levelNumber == 2)
		{
		    alarm = true;
			lockAngleDown = 25;
			lockAngleUp = -8;
			lockAngleRight = 20;
			lockAngleLeft = -20;
			angleVert = 12;	
			angleHor = 0;
			
			
			EnemyCountTotal = 7;
			enemyScatter = 0.4f;
			
			timeGiven = 0;
            iDeath = 20;
			
			
			awardGun1 = 0; awardGun2 = 0; awardGun3 = 5;
			// Level 2 leads to level 4. The Next button and unlockLevel use this value.
			nextLevel = 4;
		}
		if (levelNumber == 4){
		    alarm = true;
			lockAngleDown = 13;
			lockAngleUp = -33;
			lockAngleRight = 11;
			lockAngleLeft = -20;
			angleVert = -15;	
			angleHor = 0;
			enemyScatter = 0.3f;
			EnemyCountTotal = 17;
			timeGiven = 0;
            iDeath = 20;
			
			awardGun1 = 0; awardGun2 = 0; awardGun3 = 6;
			nextLevel = 5;
		}
		if (levelNumber == 5){
			alarm = true;
			lockAngleDown = 15;
			lockAngleUp = -17;
			lockAngleRight = 15.5f;
			lockAngleLeft = -19.5f;
			angleVert = -2;	
			angleHor = 0;
			enemyScatter = 0.3f;
			EnemyCountTotal = 15;
			timeGiven = 0;
            iDeath = 20;
			
			awardGun1 = 0; awardGun2 = 0; awardGun3 = 7;
			nextLevel = 6;
		}
		if (levelNumber == 6){
		    alarm = true;
			lockAngleDown = 15;
			lockAngleUp = -20;
			lockAngleRight = 35;
			lockAngleLeft = -35;
			angleVert = 0;	
			angleHor = 0;
			enemyScatter = 0.3f;
			EnemyCountTotal = 14;
			
			timeGiven = 0;
            iDeath = 20;
			
			awardGun1 = 0; awardGun2 = 0; awardGun3 = 8;
			nextLevel = 7;
		}
		if (levelNumber == 7){
			alarm = false;
			lockAngleDown = 15;
			lockAngleUp = -30;
			lockAngleRight = 25;
			lockAngleLeft = -25;
			angleVert = 10;	
			angleHor = 0;
			enemyScatter = 0.3f;
			EnemyCountTotal = 18;
			timeGiven = 0;
            iDeath = 20;
			
			awardGun1 = 0; awardGun2 = 0; awardGun3 = 9;
			nextLevel = 8;
		}
		if (levelNumber == 8){
		    alarm = true;
			lockAngleDown = 15;
			lockAngleUp = -30;
			lockAngleRight = 15;
			lockAngleLeft = -15;
			angleVert = 3.5f;	
			angleHor = 0;
			enemyScatter = 0.3f;
			EnemyCountTotal = 16;
			
			timeGiven = 0;
            iDeath = 25;
			
			awardGun1 = 0; awardGun2 = 0; awardGun3 = 10;
			nextLevel = 9;
		}
		if (levelNumber == 9){
			alarm = false;
			lockAngleDown = 15;
			lockAngleUp = -30;
			lockAngleRight = 30;
			lockAngleLeft = -30;
			angleVert = 0;	
			angleHor = 0;
			enemyScatter = 0.2f;
			EnemyCountTotal = 4;
			
			timeGiven = 0;
            iDeath = 25;
			
			awardGun1 = 0; awardGun2 = 0; awardGun3 = 11;
			nextLevel = 10;
		}
		if (levelNumber == 10){
        alarm = false;
			lockAngleDown = 20;
			lockAngleUp = -5;
			lockAngleRight = 15;
			lockAngleLeft = -17;
			angleVert = 13;	
			angleHor = 0;
			enemyScatter = 0.8f;
			EnemyCountTotal = 55;
			timeGiven = 0;
            iDeath = 25;
			
			awardGun1 = 0; awardGun2 = 0; awardGun3 = 11;
			nextLevel = 11;
		}
        // Waits 0.7 s, then loads the scene "Level_" + levelNumber. For example, level 5 loads
        // "Level_5". This object persists through the load.
        yield return new WaitForSeconds(0.7f);
		Application.LoadLevel("Level_" + levelNumber.ToString());	
		// Plays the gun-raise animations and restores the unlit reticle for the new level.
		Scope.GetComponent<Animation>().Play("Switch");
		ScopeHole.GetComponent<Animation>().Play("ScopeHoleSwitch");
		switchLightOff();
		// Waits 1.7 s so the new scene's objects exist before they are searched for by name.
		yield return new WaitForSeconds(1.7f);

		//SphereHelper find():
		SphereHelper[0] = GameObject.Find("SphereHelper1").transform;
		// Each level scene must contain objects named SphereHelper1 to SphereHelper5.
		// GameObject.Find returns null otherwise, and shooting would then fail.
		SphereHelper[1] = GameObject.Find("SphereHelper2").transform;
		SphereHelper[2] = GameObject.Find("SphereHelper3").transform;
		SphereHelper[3] = GameObject.Find("SphereHelper4").transform;
		SphereHelper[4] = GameObject.Find("SphereHelper5").transform;
		
		SphereScript[0] = GameObject.Find("SphereHelper1").GetComponent<classSphereHelper>();
		SphereScript[1] = GameObject.Find("SphereHelper2").GetComponent<classSphereHelper>();
		SphereScript[2] = GameObject.Find("SphereHelper3").GetComponent<classSphereHelper>();
		SphereScript[3] = GameObject.Find("SphereHelper4").GetComponent<classSphereHelper>();
		SphereScript[4] = GameObject.Find("SphereHelper5").GetComponent<classSphereHelper>();

		// Gameplay input and the HUD only start after these flags are cleared, at the very end of
		// loading.
		isPaused = false;
		gameStoped = false;
		isLoading = false;
		mainMenuOn = false;
        // Restarts the elapsed-time display at 00:00.
        timeLeft = 0;
        timeLeftMinutes = 0;
		completeOn = false;
	}
    
    
	
    /// <summary>
    /// Adds one second per tick while not paused, for example 00:59 becomes 01:00. It loops until
    /// timerStopped is set, which nothing in this class does after Start.
    /// </summary>
    public IEnumerator countdownTimer()
    {
		timerStopped = false;
		while (!timerStopped)
		{
		
			if (!isPaused)
			{
	            timeLeft++;
	            if (timeLeft >= 60)
	            {
	                timeLeft = 0;
	                timeLeftMinutes++;
	            }
            }
            yield return new WaitForSeconds(1);
		}
	}
	
	/// <summary>
	/// Hides both carried scopes and their reticles. This runs whenever a level ends or is left
	/// from the result or pause screens.
	/// </summary>
	public void ResetScopes()
	{
		ScopesToSwitch[0].GetComponent<Renderer>().enabled = false;
		ScopesToSwitch[1].GetComponent<Renderer>().enabled = false;
		ScopesToSwitch[0].Find("reticle").transform.GetComponent<Renderer>().enabled = false;
		ScopesToSwitch[1].Find("reticle").transform.GetComponent<Renderer>().enabled = false;
	}
	
	/// <summary>
	/// After 1.5 s, stops gameplay, lowers the gun and unlocks the next level. After another 0.5 s
	/// it shows the win panel with its Next button.
	/// </summary>
	public IEnumerator LevelWin()
	{
		yield return new WaitForSeconds(1.5f);
		gameStoped = true;
		Scope.GetComponent<Animation>().Play("GunOff");
		unlockLevel();
		yield return new WaitForSeconds(0.5f);
	 completeOn = true;
		levelPassed = true;

		ResetScopes();
	}
	
	/// <summary>
	/// Same timing as LevelWin, but shows the lose panel without unlocking anything.
	/// </summary>
	public IEnumerator LevelLose()
	{
		yield return new WaitForSeconds(1.5f);
		Scope.GetComponent<Animation>().Play("GunOff");
		gameStoped = true;
		yield return new WaitForSeconds(0.5f);
		completeOn = true;
		levelPassed = false;
		ResetScopes();
	}
	
	public void InitializeGunAttributes()
	{
        // Runs before hasLight is reassigned, so it applies the outgoing gun's hasLight to the
        // reticle currently shown.
        switchLightOff();
		// One block per gunType from 1 to 12. Any other value leaves the previous gun's stats in
		// place, but the scope-sprite layout at the end still runs.
		if (gunType == 1)
		{
		    magazineCapacity = 30;
		    magazineAmmo = magazineCapacity;
            sightType = gunType - 1;
			shakeAmplitude = 0.025f;
			scatterVert = 0.11f;
			scatterHor = 0.11f;
			shotDelay = 0.08f;
			isScoped = true;
			hasLight = true;
			scopeFOV = 9;
			// The second scatter assignment replaces the first, so gun 1 ends with 0.15 degrees on
			// both axes.
			scatterVert = 0.15f;
			scatterHor = 0.15f;
			isSilenced = false;
			weaponReloadTime = 2.6f;
			hasZoom = false;
			ScopeCamera.GetComponent<Camera>().fieldOfView  = scopeFOV;
		}
		
		if (gunType == 2)
		{
		    magazineCapacity = 30;
            magazineAmmo = magazineCapacity;
            sightType = gunType - 1;
			shakeAmplitude = 0.015f;
			scatterVert = 0.08f;
			scatterHor = 0.08f;
			shotDelay = 0.08f;
			isScoped = true;
			hasLight = false;
			scopeFOV = 22;
			isSilenced = false;
			weaponReloadTime = 3.4f;
			hasZoom = false;
			ScopeCamera.GetComponent<Camera>().fieldOfView  = scopeFOV;
			
		}
		
		if (gunType == 3)
		{
		    magazineCapacity = 1;
		    magazineAmmo = magazineCapacity;
            sightType = gunType - 1;
			shakeAmplitude = 0.04f;
			scatterVert = 0;
			scatterHor = 0;
			shotDelay = 0.1f;
			isScoped = true;
			hasLight = true;
			scopeFOV = 5.8f;
			isSilenced = false;
			weaponReloadTime = 1.2f;
			hasZoom = false;
			ScopeCamera.GetComponent<Camera>().fieldOfView  = scopeFOV;
		}
		
		if (gunType == 4)
		{
			magazineCapacity = 20;
		    magazineAmmo = magazineCapacity;
            sightType = gunType - 1;
			shakeAmplitude = 0.025f;
			scatterVert = 0.03f;
			scatterHor = 0.03f;
			shotDelay = 0.3f;
			isScoped = true;
			hasLight = true;
			isSilenced = false;
			weaponReloadTime = 2.7f;
			// Only gun types 4, 10 and 12 enable zoom. Their FOVlower and FOVhigher bound the zoom
			// touch zones in Update.
			hasZoom = true;
			scopeFOV = 9;
			FOVlower = 3.4f;
			FOVhigher = 12;
			ScopeCamera.GetComponent<Camera>().fieldOfView  = scopeFOV;
		}
		
		if (gunType == 5)
		{
            sightType = gunType - 1;
			magazineCapacity = 10;
		    magazineAmmo = magazineCapacity;
			shakeAmplitude = 0.03f;
			scatterVert = 0.02f;
			scatterHor = 0.02f;
			shotDelay = 0.3f;
			isScoped = true;
			hasLight = true;
			scopeFOV = 5.8f;
			isSilenced = false;
			weaponReloadTime = 3.3f;
			hasZoom = false;
			ScopeCamera.GetComponent<Camera>().fieldOfView  = scopeFOV;
		}
		
		if (gunType == 6)
		{
		    magazineCapacity = 30;
            magazineAmmo = magazineCapacity;
            sightType = gunType - 1;
			shakeAmplitude = 0.02f;
			scatterVert = 0.08f;
			scatterHor = 0.08f;
			shotDelay = 0.08f;
			isScoped = true;
			hasLight = true;
			scopeFOV = 12;
			isSilenced = false;
			weaponReloadTime = 2.7f;
			hasZoom = false;
			ScopeCamera.GetComponent<Camera>().fieldOfView  = scopeFOV;
		}
		
		if (gunType == 7)
		{
		    magazineCapacity = 10;
            magazineAmmo = magazineCapacity;
            sightType = gunType - 1;
			shakeAmplitude = 0.03f;
			scatterVert = 0.02f;
			scatterHor = 0.02f;
			shotDelay = 0.3f;
			isScoped = true;
			hasLight = true;
			scopeFOV = 5.8f;
			isSilenced = false;
			weaponReloadTime = 3.9f;
			hasZoom = false;
			ScopeCamera.GetComponent<Camera>().fieldOfView  = scopeFOV;
		}
		
		if (gunType == 8)
		{
		    magazineCapacity = 20;
            magazineAmmo = magazineCapacity;
            sightType = gunType - 1;
			shakeAmplitude = 0.03f;
			scatterVert = 0.02f;
			scatterHor = 0.02f;
			shotDelay = 0.3f;
			isScoped = true;
			hasLight = true;
			scopeFOV = 5.8f;
			isSilenced = false;
			weaponReloadTime = 2.5f;
			hasZoom = false;
			ScopeCamera.GetComponent<Camera>().fieldOfView  = scopeFOV;
		}
		
		if (gunType == 9)
		{
		    magazineCapacity = 30;
            magazineAmmo = magazineCapacity;
            sightType = gunType - 1;
			shakeAmplitude = 0.02f;
			scatterVert = 0.08f;
			scatterHor = 0.08f;
			shotDelay = 0.08f;
			isScoped = true;
			hasLight = true;
			scopeFOV = 9;
			isSilenced = false;
			weaponReloadTime = 2.7f;
			hasZoom = false;
			ScopeCamera.GetComponent<Camera>().fieldOfView  = scopeFOV;
		}
		
		if (gunType == 10)
		{
		    magazineCapacity = 1;
            magazineAmmo = magazineCapacity;
            sightType = gunType - 1;
			shakeAmplitude = 0.03f;
			scatterVert = 0;
			scatterHor = 0;
			shotDelay = 0.08f;
			isScoped = true;
			hasLight = true;
			scopeFOV = 12;
			FOVlower = 3.4f;
			FOVhigher = 12;
			isSilenced = false;
			weaponReloadTime = 1.1f;
			hasZoom = true;
			ScopeCamera.GetComponent<Camera>().fieldOfView  = scopeFOV;
		}
		
		if (gunType == 11)
		{
		    sightType = gunType - 1;
		    magazineCapacity = 10;
            magazineAmmo = magazineCapacity;
			shakeAmplitude = 0.05f;
			scatterVert = 0.02f;
			scatterHor = 0.02f;
			shotDelay = 0.3f;
			isScoped = true;
			hasLight = true;
			scopeFOV = 3.4f;
			isSilenced = false;
			weaponReloadTime = 4.2f;
			hasZoom = false;
			ScopeCamera.GetComponent<Camera>().fieldOfView  = scopeFOV;
		}
		
		if (gunType == 12)
		{
		    magazineCapacity = 30;
            magazineAmmo = magazineCapacity;
            sightType = gunType - 1;
			shakeAmplitude = 0.015f;
			scatterVert = 0.08f;
			scatterHor = 0.08f;
			shotDelay = 0.08f;
			isScoped = true;
			hasLight = true;
			scopeFOV = 15.6f;
			FOVlower = 10;
			FOVhigher = 15.6f;
			isSilenced = false;
			weaponReloadTime = 3.4f;
			hasZoom = true;
			ScopeCamera.GetComponent<Camera>().fieldOfView  = scopeFOV;
		}
		
		// Sizes the scope sprite as a square of screen-height side. textureX centres it: on
		// 1280×720 it is 640 - 360 = 280.
		scopeSpriteResX = Screen.height;
		scopeSpriteResY = Screen.height;

		textureX = (Screen.width/2) - (scopeSpriteResX/2);
		reservePixelsForShake = 0.022f * scopeSpriteResY;//2 first ratios define scope texture and screen texture, the last one - shake amplitude
		// On 1280×720, reservePixelsForShake is 15.84. The scope-on y is then 720 - 720 + 15.84 =
		// 15.84, and the scope-off y is 720 - 15.84 = 704.16.
		textureYscopeOn = Screen.height - scopeSpriteResY + reservePixelsForShake;
		textureYscopeOff = scopeSpriteResY - reservePixelsForShake;
		
	}
	
	/// <summary>
	/// Raises the player out of cover over iHide frames, pitching up 0.3° and rising 0.025 per
	/// frame. It then retags the body collider as "PlayerCollider". A dead player is left
	/// untouched.
	/// </summary>
	public IEnumerator Unhide()
	{

		
		
		if (!isPlayerDead)
		{
			for (int i = 0; i < iHide; i++) 
			{
			    transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x - 0.3f, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z));
			    transform.position = new Vector3(transform.position.x, transform.position.y + 0.025f, transform.position.z);
				yield return null;
			}
			isPlayerHidden = false;
			transform.Find("ColliderBody").transform.gameObject.tag = "PlayerCollider";
		}
		
	}
	
	/// <summary>
	/// If the gun is ready, marks it unavailable and plays the switch animations and sound. The 3.1
	/// s wait and the final gunOn = true run even when the guard fails.
	/// </summary>
	public IEnumerator RunSwitchAnim()
	{
		if (gunOn && !isBusy && !gameStoped)
		{
			gunOn = false;
			Scope.GetComponent<Animation>().Play("Switch");	
			ScopeHole.GetComponent<Animation>().Play("ScopeHoleSwitch");	
			AudioSource.PlayClipAtPoint(soundSwitch, transform.position);
			
			
		}
		yield return new WaitForSeconds(3.1f);
		gunOn = true;
	}
	
	/// <summary>
	/// Shows the other carried gun's scope and reticle and reconfigures stats for it. chosenGun
	/// stores 0-based indices, so gunType is index + 1. The first call after Engage (switchCase
	/// false) activates slot 1.
	/// </summary>
	public void SwitchWeapon()
    {
        if (!switchCase)
        {
            ScopesToSwitch[1].GetComponent<Renderer>().enabled = true;
            ScopesToSwitch[1].Find("reticle").transform.GetComponent<Renderer>().enabled = true;
            
            ScopesToSwitch[0].GetComponent<Renderer>().enabled = false;
            ScopesToSwitch[0].Find("reticle").transform.GetComponent<Renderer>().enabled = false;
            gunType = chosenGun[1] + 1;
            InitializeGunAttributes();
        }
        else
        {
            ScopesToSwitch[1].GetComponent<Renderer>().enabled = false;
            ScopesToSwitch[1].Find("reticle").transform.GetComponent<Renderer>().enabled = false;
            
            ScopesToSwitch[0].GetComponent<Renderer>().enabled = true;
            ScopesToSwitch[0].Find("reticle").transform.GetComponent<Renderer>().enabled = true;
            gunType = chosenGun[0] + 1;
            InitializeGunAttributes();

        }
		// Illumination is never carried over to the new scope: the one put away gets its unlit reticle back.
		ScopesToSwitch[switchCase ? 1 : 0].Find("reticle").transform.GetComponent<Renderer>().material = reticleMaterialsSwitch[switchCase ? 1 : 0];
		// Clears the light flag so the next illumination toggle starts from off.
		lightOn = false;
        switchCase = !switchCase;
    }
	
	/// <summary>
	/// Reloads only when the gun is idle. After a 0.3 s delay it plays the sound and locks the gun
	/// for weaponReloadTime, which hides the ammo strip, then refills the magazine.
	/// </summary>
	public IEnumerator GunReload()
	{
		
		if (gunOn && !isBusy && !gameStoped)
		{
			yield return new WaitForSeconds(0.3f);
			AudioSource.PlayClipAtPoint(soundReloadSlots[gunType-1], transform.position);
			isBusy = true;
			gunOn = false;
			yield return new WaitForSeconds(weaponReloadTime);
			magazineAmmo = magazineCapacity;
			isBusy = false;
			gunOn = true;
		}
	}
	
	/// <summary>
	/// Spends the round at once and releases isBusy after shotDelay. This sets the fire rate: 0.08
	/// s allows at most 12.5 shots per second while the trigger is held.
	/// </summary>
	public IEnumerator nextRound()
	{
		
		magazineAmmo -= 1;
		yield return new WaitForSeconds(shotDelay);
		isBusy = false;
	}
    
	/// <summary>
	/// Recoil: one frame kicks the aim up by 120 × amplitude, then ten steps of 0.02 s bring it
	/// back by 11.3 × amplitude each. With 0.025 that is 3° up and 2.825° down, leaving 0.175° of
	/// climb per shot. The scope's position returns exactly to where it started.
	/// </summary>
	public IEnumerator gunShake()
	{

		isShaking = true;
		for (int i = 0; i < 1; i++ )
		{
			angleVert -= shakeAmplitude*120;
			// The yaw jitter is 2 × amplitude × r, with r drawn from [-2.8, 2.5]. With amplitude
			// 0.025 the aim moves between 0.125° left and 0.14° right.
			angleHor -= shakeAmplitude * 2 * UnityEngine.Random.Range(-2.8f, 2.5f);
			
            transform.Find("Scope").localPosition = new Vector3(transform.Find("Scope").localPosition.x, transform.Find("Scope").localPosition.y + shakeAmplitude * 0.1f * 1f,
                transform.Find("Scope").localPosition.z - shakeAmplitude * 0.1f * 1f);
			yield return null;
		}
		
		for (int i2 = 0; i2 < 10; i2++ )
		{
            transform.Find("Scope").localPosition = new Vector3(transform.Find("Scope").localPosition.x, transform.Find("Scope").localPosition.y - shakeAmplitude * 0.1f * 0.1f,
                transform.Find("Scope").localPosition.z + shakeAmplitude * 0.1f * 0.1f);

			angleVert = angleVert + shakeAmplitude*11.3f;

			
			
			
            
           yield return new WaitForSeconds(0.02f);
		}
		isShaking = false;
        
	}
	
	
	/// <summary>
	/// Holds targetWasShot true for 0.3 s. HighlightRed does the same with hostageWasShot.
	/// </summary>
	public IEnumerator HighlightGreen()
	{
		targetWasShot = true;
		yield return new WaitForSeconds(0.3f);
		targetWasShot = false;
	}
	
	public IEnumerator HighlightRed()
	{
		hostageWasShot = true;
		yield return new WaitForSeconds(0.3f);
		hostageWasShot = false;
	}
	
	/// <summary>
	/// Fires one round if any remain. This is started from LateUpdate while triggerOn is set and
	/// isBusy is false.
	/// </summary>
	public IEnumerator shotBullet()
    {
		if (magazineAmmo > 0)
		{
			// Started first so the round is counted even if this coroutine is interrupted. That
			// coroutine also clears isBusy after shotDelay.
			StartCoroutine(nextRound());
			
			// Clearing triggerOn means holding fire keeps shooting only while the fire touch
			// reports Began or Stationary each frame. A moving finger stops it.
			triggerOn = false;
			isBusy = true;
			
			
			AudioSource.PlayClipAtPoint(soundFireSlots[gunType-1], transform.position);
			// Shows the muzzle flash at alpha 0.3 for 0.05 s, then hides it.
			Color col = transform.Find("Flash").transform.GetComponent<Renderer>().material.color;
			col.a = 0.3f;
			transform.Find("Flash").transform.GetComponent<Renderer>().material.color = col;
			yield return new WaitForSeconds(0.05f);
			Color col2 = transform.Find("Flash").transform.GetComponent<Renderer>().material.color;
			col2.a = 0;
			transform.Find("Flash").transform.GetComponent<Renderer>().material.color = col2;
			// Points the next pooled helper along the current aim, rotated by random pitch within
			// ±scatterVert and yaw within ±scatterHor degrees, and starts its flight from the
			// player's position.
			SphereHelper[helperOrder].rotation = transform.rotation *
                Quaternion.Euler(new Vector3(UnityEngine.Random.Range(-scatterVert, scatterVert), UnityEngine.Random.Range(-scatterHor, scatterHor), 0));
			SphereHelper[helperOrder].position = transform.position;
            StartCoroutine(SphereScript[helperOrder].shotBullet1());	

			// Round-robin over the five helpers: after index 4 it wraps back to 0.
			helperOrder++;
            if (helperOrder>= 5) helperOrder = 0;
            StartCoroutine(gunShake());
            if (!isSilenced && !alarm) alarm = true;
			
		}
    }
    
    /// <summary>
    /// Tips the view over iDeath steps 0.03 s apart, rolling 2.8°, pitching 0.75° and sinking 0.015
    /// each step. With iDeath 20 that is 56°, 15° and 0.3 over 0.6 s. It then fades the death
    /// overlay to 0.8 and shows the lose panel.
    /// </summary>
    public IEnumerator playerDeath()
	{
		isPlayerDead = true;
		for (int i = 0; i < iDeath; i++)
		{
		    transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + 2.8f));
		    transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x + 0.75f, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z));
		    transform.position = new Vector3(transform.position.x, transform.position.y - 0.015f, transform.position.z);
		    yield return new WaitForSeconds(0.03f);
		}
		for (int a = 0; a<100; a++ )
		{textureDeathAlpha += 0.008f;
			yield return null;
		}
		StartCoroutine(LevelLose());
	}
	
	/// <summary>
	/// Sets lightOn even when the reticle cannot change. The lit material is applied only when the
	/// gun is up and has a light, to whichever scope's renderer is enabled.
	/// </summary>
	public void switchLightOn()
	{
		lightOn = true;
	    if ((gunOn)&&(hasLight))
	        if (ScopesToSwitch[0].GetComponent<Renderer>().enabled)
	            ScopesToSwitch[0].Find("reticle").transform.GetComponent<Renderer>().material = reticleLightMaterialsSwitch[0];
					else ScopesToSwitch[1].Find("reticle").transform.GetComponent<Renderer>().material = reticleLightMaterialsSwitch[1];
    }
	
	/// <summary>
	/// The else belongs to the inner if, so slot 1 gets its unlit material when slot 0 is hidden,
	/// under the same gunOn and hasLight guard.
	/// </summary>
	public void switchLightOff()
	{
	    lightOn = false;
	    if ((gunOn) && (hasLight))
	        if (ScopesToSwitch[0].GetComponent<Renderer>().enabled)
	            ScopesToSwitch[0].Find("reticle").transform.GetComponent<Renderer>().material = reticleMaterialsSwitch[0];
	        else ScopesToSwitch[1].Find("reticle").transform.GetComponent<Renderer>().material = reticleMaterialsSwitch[1];
    }
	
	
	
	/// <summary>
	/// After a 0.1 s delay, pauses the timer and input and opens the pause panel. ResumeGame
	/// reverses this after the same delay.
	/// </summary>
	public IEnumerator PauseGame()
	{
		yield return new WaitForSeconds(0.1f);
		isPaused = true;
        pauseMenuOn = true;
		gameStoped = true;
	}
	
	public IEnumerator ResumeGame()
	{
		yield return new WaitForSeconds(0.1f);
		isPaused = false;
	    pauseMenuOn = false;
		optionsMenuOn = false;
		gameStoped = false;
	}
	
	
	public void Update()
	{
        if (mainMenuOn)
        {
            // While the main menu is up, UnlockGuns runs on every frame in which IAPHelper sits
            // below y = 0.
            if (IAPHelper.transform.position.y < 0)
                UnlockGuns();
        }
		// Each end condition has its own latch, so winCase and the kill count can each start
		// LevelWin once.
		if (winCase && once4 == 0)
		{ once4 = 1;
			StartCoroutine(LevelWin());
			
		}
		
		
		if (loseCase && once3 == 0)
		{ once3 = 1;
			StartCoroutine(LevelLose());
			
		}
		
		if (EnemyCount >= EnemyCountTotal && once2 == 0)
        { once2 = 1;
            StartCoroutine(LevelWin());
              
        }
        
        if (health <= 0 && once == 0)
        { once = 1;
        	StartCoroutine(playerDeath());
            
        }

        // Fades the damage overlay linearly, 0.01 per frame.
        if (textureDamageAlpha > 0)
            textureDamageAlpha -= 0.01f;
		
		if (!gameStoped)
		{
		        // On Android and iOS, the joystick follows one tracked finger. Lifting it frees
		        // the joystick and starts the return to centre. A touch that begins within
		        // zoneRadius + touchSizeCoef / 2 of the centre (compared squared) becomes the
		        // tracked finger.
		        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    if (_joystickIndex == touch.fingerId)
                    {
                        _joystickIndex = -1;
                        _enaReset = true;
                    }
                }

                if (_joystickIndex == touch.fingerId)
                    OnTouchDown(touch.position);
                if (touch.phase == TouchPhase.Began)
                    if ((touch.position - _joystickCenter).sqrMagnitude < Mathf.Pow(zoneRadius + touchSizeCoef / 2, 2))
                        _joystickIndex = touch.fingerId;
            }
            // On devices the axis is computed before the reset step, and elsewhere after it.
            // Either way joyTouch drifts back over the following frames.
            UpdateJoystick();
            if (_enaReset)
                ResetJoystick();
        }
        else
        {
            // Off device, the mouse stands in for one finger with id 1, pressing and releasing
            // with Fire1.
            if (Input.GetButtonUp("Fire1"))
            {
                _joystickIndex = -1;
                _enaReset = true;
            }
            if (_joystickIndex == 1)
                OnTouchDown(Input.mousePosition);
            if (Input.GetButtonDown("Fire1"))
                if ((Input.mousePosition - (Vector3)_joystickCenter).sqrMagnitude < Mathf.Pow(zoneRadius + touchSizeCoef / 2, 2))
                    _joystickIndex = 1;
            if (_enaReset)
                ResetJoystick();
            UpdateJoystick();
        }
		
		// Scales ammo to a 30-round percentage. For example, 15 rounds gives 49.995%, so
		// roundsClipFactor ≈ 90 of the 180-pixel strip is hidden. A full 10-round magazine gives
		// 33.33%, hiding about 120.
		roundsPercent = magazineAmmo*3.333f;
		roundsClipFactor = ((100 - roundsPercent) / 100)*roundsTexSizeY;
		
		// Pause zone: the top-right 129 design-pixel square. Touch y counts from the bottom, so
		// Screen.height - 129 / uiScaleFactor is the top edge, matching the pause button OnGUI
		// draws at y = 5.
		foreach (Touch touch in Input.touches)
		if ((touch.position.x > Screen.width - 129/uiScaleFactor) &&
			(touch.position.x < Screen.width) &&
			(touch.position.y > Screen.height - 129/uiScaleFactor) &&
			(touch.position.y < Screen.height) &&			
			(touch.phase == TouchPhase.Began) && !isPaused)
			{
				AudioSource.PlayClipAtPoint(triggerEmpty, transform.position);
				StartCoroutine(PauseGame());				
			}			
		if (!isPaused)
		{
			// Aiming is frozen while the player is hidden or dead.
			if ((!isPlayerHidden) && (!isPlayerDead))
			{
		       if ((joystickOn == 0) && (!isPaused) && (!gameStoped)) {
		     	 
		        // Accelerometer aim adds a per-frame step, so turn speed follows the frame rate.
		        // For example, acceleration.x of 0.5 at sensitivity 0.9 turns 0.45° per frame, or
		        // 18° per second at 40 fps.
		        angleHor += Input.acceleration.x * sensetivity;
		        angleVert -= (Input.acceleration.y + deviceAngle) * sensetivity * accelInverse;}
		      
		        joySensitivity = 0.05f * sensetivity;
		        
		        if ((joystickOn == 1) && (!isPaused) && (!gameStoped)) {
		        // Joystick aim is per second. A 100-pixel offset at sensitivity 0.9 turns 100 ×
		        // 0.045 = 4.5° per second.
		        angleHor += joyTouch[0] * joySensitivity * Time.deltaTime;
		        angleVert -= joyTouch[1] * joySensitivity * Time.deltaTime;
		        }
		        
		        angleHor = Mathf.Clamp(angleHor, lockAngleLeft, lockAngleRight);
		        angleVert = Mathf.Clamp(angleVert, lockAngleUp, lockAngleDown);
		        
		        // Applies yaw, then pitch, keeping roll. The small position shift follows the aim:
		        // angleVert -7 puts y at 2 + 0.014 = 2.014, and x is 100 + angleHor × 0.002.
		        transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, angleHor, transform.rotation.eulerAngles.z));
		        transform.rotation = Quaternion.Euler(new Vector3(angleVert, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z));
		        transform.position = new Vector3(angleHor*0.002f + 100, transform.position.y, transform.position.z);
		        transform.position = new Vector3(transform.position.x, 2- angleVert*0.002f, transform.position.z);
		        
		    }
			// Fire zone: the bottom-right 169 design-pixel square. Began or Stationary sets the
			// trigger and Ended clears it. With an empty magazine, the else branch plays a click
			// for touches in the bottom-right 129 screen pixels, which are not scaled.
			foreach (Touch touch in Input.touches)
				if (magazineAmmo > 0)
			{
				if ((touch.position.x > Screen.width - 169/uiScaleFactor) &&
					(touch.position.y > 0) &&
					(touch.position.y < 169/uiScaleFactor))
				{
				    if ((touch.phase == TouchPhase.Began) || (touch.phase == TouchPhase.Stationary))
		        	{
		           	triggerOn = true;
		        	}
					if ((touch.phase == TouchPhase.Ended))
						triggerOn = false;		
				}
			} else {
				if ((touch.position.x > Screen.width - 129) &&
				(touch.position.y > 0) &&
				(touch.position.y < 129))
				{
					if (touch.phase == TouchPhase.Began)
						AudioSource.PlayClipAtPoint(click, transform.position);
				}
				}
				// Reload zone: the right-hand 129-pixel column between 169 and 298 design pixels
				// from the bottom, only while the gun is not busy.
				foreach (Touch touch in Input.touches)
				if ((touch.position.x > Screen.width - 129/uiScaleFactor) &&
					(touch.position.y > 169/uiScaleFactor) &&
					(touch.position.y < 298/uiScaleFactor) &&
					(touch.phase == TouchPhase.Began) && !isBusy)				
					StartCoroutine(GunReload());
					// Weapon-switch zone: the top-left 129 design-pixel square, where the bag icon
					// is drawn. It is disabled when both slots hold the same scope.
					foreach (Touch touch in Input.touches)
					if ((touch.position.x > 5) &&
						(touch.position.x < 129/uiScaleFactor) &&
						(touch.position.y > Screen.height - 129/uiScaleFactor) &&
						(touch.position.y < Screen.height) &&
						(touch.phase == TouchPhase.Began) && !sameGunCase)
					StartCoroutine(RunSwitchAnim());
				
				// Illumination zone: 140 to 240 design pixels right of centre, within 50 of the
				// middle. It toggles lightOn, while the reticle material only changes for guns
				// with a light.
				foreach (Touch touch in Input.touches)
				if ((touch.position.x > Screen.width/2 + 140/uiScaleFactor) &&
					(touch.position.x < Screen.width/2 + 240/uiScaleFactor) &&
					(touch.position.y < Screen.height/2 + 50/uiScaleFactor) &&
					(touch.position.y > Screen.height/2 - 50/uiScaleFactor) && 
					(touch.phase == TouchPhase.Began))
					if (!lightOn)
						{
						AudioSource.PlayClipAtPoint(triggerEmpty, transform.position);
						switchLightOn();
						} else {
						AudioSource.PlayClipAtPoint(triggerEmpty, transform.position);
						switchLightOff();
						}
				
				// Zoom zone, 140 to 240 design pixels left of centre. A finger held on its lower
				// half (touch y below centre) widens the scope FOV by 5° per second, and the upper
				// half narrows it, clamped to the gun's range. On gun 4, going from 9 to 3.4 takes
				// about 1.1 s.
				if ((hasZoom) && (gunOn))
				{
				foreach (Touch touch in Input.touches)
				if ((touch.position.x < Screen.width/2 - 140/uiScaleFactor) &&
					(touch.position.x > Screen.width/2 - 240/uiScaleFactor) &&
					(touch.position.y > Screen.height/2 - 100/uiScaleFactor) &&
					(touch.position.y < Screen.height/2 - 10/uiScaleFactor) &&
					(touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved ))
				{
					ScopeCamera.GetComponent<Camera>().fieldOfView = ScopeCamera.GetComponent<Camera>().fieldOfView + 5*Time.deltaTime;
					ScopeCamera.GetComponent<Camera>().fieldOfView = Mathf.Clamp(ScopeCamera.GetComponent<Camera>().fieldOfView, FOVlower, FOVhigher);
				}
				
				foreach (Touch touch in Input.touches)
				if ((touch.position.x < Screen.width/2 - 140/uiScaleFactor) &&
					(touch.position.x > Screen.width/2 - 240/uiScaleFactor) &&
					(touch.position.y < Screen.height/2 + 100/uiScaleFactor) &&
					(touch.position.y > Screen.height/2 + 10/uiScaleFactor) &&
					(touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved ))
				{
					ScopeCamera.GetComponent<Camera>().fieldOfView = ScopeCamera.GetComponent<Camera>().fieldOfView - 5*Time.deltaTime;
					ScopeCamera.GetComponent<Camera>().fieldOfView = Mathf.Clamp(ScopeCamera.GetComponent<Camera>().fieldOfView, FOVlower, FOVhigher);
				}
			}
		}
		}
	}
	
	/// <summary>
	/// Runs after Update has set triggerOn this frame. isBusy stays true from each shot until
	/// nextRound releases it, which spaces the shots.
	/// </summary>
	public void LateUpdate()
	{
		
		if ((triggerOn) && (!isBusy))
		StartCoroutine(shotBullet());
	}
	
	/// <summary>
	/// Removes the dead zone per axis and normalises by the usable radius. With R - c = 90, dead
	/// zone 10 and x = 50, the axis is 40 / 80 = 0.5. An axis inside the dead zone while the other
	/// is outside is divided by R - c instead. Offsets fully inside give zero.
	/// </summary>
	private void UpdateJoystick()
    {
        if (joyTouch.sqrMagnitude > deadZone * deadZone)
        {
            joystickAxis = Vector2.zero;

            if (Mathf.Abs(joyTouch.x) > deadZone)
                joystickAxis = new Vector2((joyTouch.x - deadZone * Mathf.Sign(joyTouch.x))
                                            / (zoneRadius - touchSizeCoef - deadZone), joystickAxis.y);
            else
                joystickAxis = new Vector2(joyTouch.x
                                            / (zoneRadius - touchSizeCoef), joystickAxis.y);
            if (Mathf.Abs(joyTouch.y) > deadZone)
                joystickAxis = new Vector2(joystickAxis.x, (joyTouch.y - deadZone * Mathf.Sign(joyTouch.y))
                                            / (zoneRadius - touchSizeCoef - deadZone));
            else
                joystickAxis = new Vector2(joystickAxis.x, joyTouch.y
                                            / (zoneRadius - touchSizeCoef));
        }
        else joystickAxis = new Vector2(0f, 0f);

        // Scales each axis by speed.
        Vector2 valueVector = new Vector2(speed.x * joystickAxis.x, speed.y * joystickAxis.y);

        joystickValue = valueVector;
    }

    /// <summary>
    /// Measures the finger from the joystick centre and clamps it to the usable radius. With
    /// zoneRadius - touchSizeCoef = 90, an offset of (120, 0) becomes (90, 0).
    /// </summary>
    public virtual void OnTouchDown(Vector2 position)
    {
        joyTouch = new Vector2(position.x, position.y) - _joystickCenter;

        if ((joyTouch / (zoneRadius - touchSizeCoef)).sqrMagnitude > 1)
        {
            joyTouch.Normalize();
            joyTouch *= (zoneRadius - touchSizeCoef);
        }
    }

    /// <summary>
    /// Shrinks joyTouch by _smoothing × deltaTime per frame. At 40 fps with 20 that halves it each
    /// frame. It snaps to zero and ends the reset once its squared length is 0.1 or less.
    /// </summary>
    private void ResetJoystick()
    {
        if (joyTouch.sqrMagnitude > 0.1f)
            joyTouch = new Vector2(joyTouch.x - joyTouch.x * _smoothing.x * Time.deltaTime,
                                        joyTouch.y - joyTouch.y * _smoothing.y * Time.deltaTime);
        else
        {
            joyTouch = Vector2.zero;
            _enaReset = false;
        }
    }
		
	/// <summary>
	/// Immediate-mode UI redrawn every GUI event. Each button is a texture drawn first with an
	/// invisible mySkin GUI.Button placed over it. Rects use design pixels divided by
	/// uiScaleFactor, and y counts from the top.
	/// </summary>
	public void OnGUI() //a lot of buttons here
	{
        if (mainMenuOn)
		{
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), MainBG);           
            // First menu page: Exit saves and quits, Play opens level selection, Store opens the
            // store, and Options opens the settings panel.
            if (firstMenuOn)
            {
            	GUI.DrawTexture(new Rect(5/uiScaleFactor, Screen.height - 160/uiScaleFactor, 155/uiScaleFactor, 155/uiScaleFactor), btnExit);

                if (GUI.Button(new Rect(5 / uiScaleFactor, Screen.height - 145 / uiScaleFactor, 140 / uiScaleFactor, 140 / uiScaleFactor), string.Empty, mySkin))
                {
                    AudioSource.PlayClipAtPoint(click, transform.position);
                    StartCoroutine(SaveAndClose());
                }

                GUI.DrawTexture(new Rect(Screen.width / 2 + 50 / uiScaleFactor, Screen.height / 2 - 230 / uiScaleFactor, 300 / uiScaleFactor, 300 / uiScaleFactor), btnPlay);

                if (GUI.Button(new Rect(Screen.width / 2 + 60 / uiScaleFactor, Screen.height / 2 - 220 / uiScaleFactor, 280 / uiScaleFactor, 280 / uiScaleFactor), string.Empty, mySkin))
                {
                    AudioSource.PlayClipAtPoint(click, transform.position);
                    firstMenuOn = false;
				    targetMenuOn = true;
				    // Reapplies the unlock-all state, because gunUnlocked is not saved and only
				    // gunsOpen is.
				    if (gunsOpen == 1) UnlockGuns();
                }
                GUI.DrawTexture(new Rect(Screen.width / 2 - 200 / uiScaleFactor, Screen.height / 2 - 85 / uiScaleFactor, 230 / uiScaleFactor, 230 / uiScaleFactor), btnStore);

                if (GUI.Button(new Rect(Screen.width / 2 - 190 / uiScaleFactor, Screen.height / 2 - 75 / uiScaleFactor, 210 / uiScaleFactor, 210 / uiScaleFactor), string.Empty, mySkin))
				{
					AudioSource.PlayClipAtPoint(click, transform.position);
					firstMenuOn = false;
					StartCoroutine(InitializeStore());
				}

                GUI.DrawTexture(new Rect(Screen.width / 2 + 1 / uiScaleFactor, Screen.height / 2 + 50 / uiScaleFactor, 190 / uiScaleFactor, 190 / uiScaleFactor), btnOptions);

                if (GUI.Button(new Rect(Screen.width / 2 + 11 / uiScaleFactor, Screen.height / 2 + 60 / uiScaleFactor, 170 / uiScaleFactor, 170 / uiScaleFactor), string.Empty, mySkin))
                {
                    AudioSource.PlayClipAtPoint(click, transform.position);
                    firstMenuOn = false;
				    optionsMenuOn = true;
                }
                
            }
            
			// Shows the purchased or not-yet-purchased gun banner depending on gunsOpen. Back
			// leaves through ExitStore.
			if (storeOn)
			{
				GUI.DrawTexture(new Rect(Screen.width/2 - 210/uiScaleFactor, Screen.height/2 - 210/uiScaleFactor, 420 / uiScaleFactor, 420 / uiScaleFactor), menuBG);
				if (gunsOpen == 0) GUI.DrawTexture(new Rect(Screen.width/2 - 182/uiScaleFactor, Screen.height/2 - 90/uiScaleFactor, 360 / uiScaleFactor, 166 / uiScaleFactor), btnPurchaseGuns);
				else GUI.DrawTexture(new Rect(Screen.width/2 - 182/uiScaleFactor, Screen.height/2 - 90/uiScaleFactor, 360 / uiScaleFactor, 166 / uiScaleFactor), btnGunsPurchased);

				GUI.DrawTexture(new Rect(5/uiScaleFactor, Screen.height - 160/uiScaleFactor, 155/uiScaleFactor, 155/uiScaleFactor), btnBack);
				if (GUI.Button(new Rect(5 / uiScaleFactor, Screen.height - 160 / uiScaleFactor, 155 / uiScaleFactor, 155 / uiScaleFactor), string.Empty, mySkin))
				{
					AudioSource.PlayClipAtPoint(click, transform.position);
					StartCoroutine(ExitStore());
				}
			}
			// Level page: three slots per 1-based page, indices page × 3 - 3 to page × 3 - 1. For
			// example, page 2 covers indices 3, 4 and 5. Unlocked slots pick a level and open its
			// description. Locked ones only draw a texture.
			if (targetMenuOn)
			{
				GUI.DrawTexture(new Rect(Screen.width/2 - 210/uiScaleFactor, Screen.height/2 - 210/uiScaleFactor, 420/uiScaleFactor, 420/uiScaleFactor), levelPages[targetPageNumber-1]);
				
				GUI.DrawTexture(new Rect(5/uiScaleFactor, Screen.height - 160/uiScaleFactor, 155/uiScaleFactor, 155/uiScaleFactor), btnBack);
				if (GUI.Button(new Rect(5 / uiScaleFactor, Screen.height - 160 / uiScaleFactor, 155 / uiScaleFactor, 155 / uiScaleFactor), string.Empty, mySkin))
				{
					AudioSource.PlayClipAtPoint(click, transform.position);
					targetMenuOn = false;
					firstMenuOn = true;
				}
				
				if (targetUnlocked[targetPageNumber*3-3] == 1)
				{
					GUI.DrawTexture(new Rect(Screen.width/2 - missionButtonsPosX[targetPageNumber*3-3]/uiScaleFactor, Screen.height/2 - missionButtonsPosY[targetPageNumber*3-3]/uiScaleFactor, 130/uiScaleFactor, 130/uiScaleFactor), btnTarget[targetPageNumber*3-3]);
					if (GUI.Button(new Rect(Screen.width/2 - missionButtonsPosX[targetPageNumber*3-3]/uiScaleFactor, Screen.height/2 - missionButtonsPosY[targetPageNumber*3-3]/uiScaleFactor, 130/uiScaleFactor, 130/uiScaleFactor), string.Empty, mySkin))
					{
						AudioSource.PlayClipAtPoint(click, transform.position);
						levelNumber =  targetSlots[targetPageNumber*3-3];
						targetMenuOn = false;
						missionLegendOn = true;
					}
				}
				else GUI.DrawTexture(new Rect(Screen.width/2 - missionButtonsPosX[targetPageNumber*3-3]/uiScaleFactor, Screen.height/2 - missionButtonsPosY[targetPageNumber*3-3]/uiScaleFactor, 130/uiScaleFactor, 130/uiScaleFactor), btnTargetLocked[targetPageNumber*3-3]);
				if (targetUnlocked[targetPageNumber*3-2] == 1)
				{
					GUI.DrawTexture(new Rect(Screen.width/2 - missionButtonsPosX[targetPageNumber*3-2]/uiScaleFactor, Screen.height/2 - missionButtonsPosY[targetPageNumber*3-2]/uiScaleFactor, 130/uiScaleFactor, 130/uiScaleFactor), btnTarget[targetPageNumber*3-2]);
					if (GUI.Button(new Rect(Screen.width/2 - missionButtonsPosX[targetPageNumber*3-2]/uiScaleFactor, Screen.height/2 - missionButtonsPosY[targetPageNumber*3-2]/uiScaleFactor, 130/uiScaleFactor, 130/uiScaleFactor), string.Empty, mySkin))
					{
						AudioSource.PlayClipAtPoint(click, transform.position);
						levelNumber = targetSlots[targetPageNumber*3-2];
						targetMenuOn = false;
						missionLegendOn = true;
					}
				}
				else GUI.DrawTexture(new Rect(Screen.width/2 - missionButtonsPosX[targetPageNumber*3-2]/uiScaleFactor, Screen.height/2 - missionButtonsPosY[targetPageNumber*3-2]/uiScaleFactor, 130/uiScaleFactor, 130/uiScaleFactor), btnTargetLocked[targetPageNumber*3-2]);
				if (targetUnlocked[targetPageNumber*3-1] == 1)
				{
					GUI.DrawTexture(new Rect(Screen.width/2 - missionButtonsPosX[targetPageNumber*3-1]/uiScaleFactor, Screen.height/2 - missionButtonsPosY[targetPageNumber*3-1]/uiScaleFactor, 130/uiScaleFactor, 130/uiScaleFactor), btnTarget[targetPageNumber*3-1]);
					if (GUI.Button(new Rect(Screen.width/2 - missionButtonsPosX[targetPageNumber*3-1]/uiScaleFactor, Screen.height/2 - missionButtonsPosY[targetPageNumber*3-1]/uiScaleFactor, 130/uiScaleFactor, 130/uiScaleFactor), string.Empty, mySkin))
					{
						AudioSource.PlayClipAtPoint(click, transform.position);
						levelNumber = targetSlots[targetPageNumber*3-1];
						targetMenuOn = false;
						missionLegendOn = true;
					}
				}
				else GUI.DrawTexture(new Rect(Screen.width/2 - missionButtonsPosX[targetPageNumber*3-1]/uiScaleFactor, Screen.height/2 - missionButtonsPosY[targetPageNumber*3-1]/uiScaleFactor, 130/uiScaleFactor, 130/uiScaleFactor), btnTargetLocked[targetPageNumber*3-1]);
				
				GUI.DrawTexture(new Rect(Screen.width/2 + 240/uiScaleFactor, Screen.height/2 - 170/uiScaleFactor, 109/uiScaleFactor, 109/uiScaleFactor), texButtonsArrowR);
				if (GUI.Button(new Rect(Screen.width/2 + 240/uiScaleFactor, Screen.height/2 - 170/uiScaleFactor, 109/uiScaleFactor, 109/uiScaleFactor), string.Empty, mySkin))
				{
					AudioSource.PlayClipAtPoint(triggerEmpty, transform.position);
					// The arrows move between pages, stopping at 1 and targetPageNumberMax.
					if (targetPageNumber < targetPageNumberMax) targetPageNumber++;
				}
			
				GUI.DrawTexture(new Rect(Screen.width/2 - 350/uiScaleFactor, Screen.height/2 - 170/uiScaleFactor, 109/uiScaleFactor, 109/uiScaleFactor), texButtonsArrowL);
				if (GUI.Button(new Rect(Screen.width/2 - 350/uiScaleFactor, Screen.height/2 - 170/uiScaleFactor, 109/uiScaleFactor, 109/uiScaleFactor), string.Empty, mySkin))
				{
					AudioSource.PlayClipAtPoint(triggerEmpty, transform.position);
					if (targetPageNumber > 1) targetPageNumber--;
				}
			}
				
			// Mission description for the chosen level. Next moves on to the gun bag and Back
			// returns to the level page.
			if (missionLegendOn)
			{
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loadingBG);
				GUI.DrawTexture(new Rect(Screen.width/2 - 210/uiScaleFactor, Screen.height/2 - 210/uiScaleFactor, 420/uiScaleFactor, 420/uiScaleFactor), missionDiscription[levelNumber-1]);
				
				GUI.DrawTexture(new Rect(5/uiScaleFactor, Screen.height - 160/uiScaleFactor, 155/uiScaleFactor, 155/uiScaleFactor), btnBack);
				if (GUI.Button(new Rect(5 / uiScaleFactor, Screen.height - 160 / uiScaleFactor, 155 / uiScaleFactor, 155 / uiScaleFactor), string.Empty, mySkin))
				{
					AudioSource.PlayClipAtPoint(click, transform.position);
					targetMenuOn = true;
					missionLegendOn = false;
				}
				GUI.DrawTexture(new Rect(Screen.width - 160/uiScaleFactor, Screen.height - 160/uiScaleFactor, 155/uiScaleFactor, 155/uiScaleFactor), btnNext);
				if (GUI.Button(new Rect(Screen.width - 165 / uiScaleFactor, Screen.height - 165 / uiScaleFactor, 155 / uiScaleFactor, 155 / uiScaleFactor), string.Empty, mySkin))
					{
						AudioSource.PlayClipAtPoint(click, transform.position);
						bagOn = true;
						missionLegendOn = false;
					}
			}
			
			// Gun bag: the two slots at the bottom show the carried guns. Tapping a slot empties
			// it (12) so it can be refilled.
			if (bagOn)
			{
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loadingBG);
				GUI.DrawTexture(new Rect(Screen.width/2 - 210/uiScaleFactor, Screen.height/2 - 210/uiScaleFactor, 420/uiScaleFactor, 420/uiScaleFactor), menuBG);
				GUI.DrawTexture(new Rect(Screen.width/2 - 180/uiScaleFactor, Screen.height/2 + 120/uiScaleFactor, 360/uiScaleFactor, 7/uiScaleFactor), menuBagLine);
				
				
				if (chosenGun[0] != 12) GUI.DrawTexture(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 + 135/uiScaleFactor, 180/uiScaleFactor, 45/uiScaleFactor), btnGun[chosenGun[0]]);
				else GUI.DrawTexture(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 + 135/uiScaleFactor, 165/uiScaleFactor, 45/uiScaleFactor), menuBagPrimary); 
				if (GUI.Button(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 + 135/uiScaleFactor, 180/uiScaleFactor, 45/uiScaleFactor), string.Empty, mySkin))
				{
					AudioSource.PlayClipAtPoint(click, transform.position);
					chosenGun[0] = 12;
				} 
				
				if (chosenGun[1] != 12) GUI.DrawTexture(new Rect(Screen.width/2 + 5/uiScaleFactor, Screen.height/2 + 135/uiScaleFactor, 180/uiScaleFactor, 45/uiScaleFactor), btnGun[chosenGun[1]]);
				else GUI.DrawTexture(new Rect(Screen.width/2 + 5/uiScaleFactor, Screen.height/2 + 135/uiScaleFactor, 165/uiScaleFactor, 45/uiScaleFactor), menuBagSecondary); 
				if (GUI.Button(new Rect(Screen.width/2 + 5/uiScaleFactor, Screen.height/2 + 135/uiScaleFactor, 180/uiScaleFactor, 45/uiScaleFactor), string.Empty, mySkin))
				{
					AudioSource.PlayClipAtPoint(click, transform.position);
					chosenGun[1] = 12;
				} 
				
		    	if (gunUnlocked[pageNumber*3-3] == 1)
		    	{
					GUI.DrawTexture(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 - 185/uiScaleFactor, 366/uiScaleFactor, 90/uiScaleFactor), btnGun[pageNumber*3-3]);
					if (GUI.Button(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 - 185/uiScaleFactor, 366/uiScaleFactor, 90/uiScaleFactor), string.Empty, mySkin))
					{
						AudioSource.PlayClipAtPoint(click, transform.position);
						gunType = gunSlots[pageNumber*3-3];
						// Fills slot 0 if it is empty, otherwise replaces slot 1. For example,
						// with both empty, picking gun 4 then gun 2 gives chosenGun {3, 1}, and a
						// third pick overwrites the 1.
						if (chosenGun[0] == 12) chosenGun[0] = gunType-1; else chosenGun[1] = gunType-1;
					}
				} else {
					// A locked gun's button closes the bag and opens the store.
					GUI.DrawTexture(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 - 185/uiScaleFactor, 366/uiScaleFactor, 90/uiScaleFactor), btnGunLocked[pageNumber*3-3]);
					if (GUI.Button(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 - 185/uiScaleFactor, 366/uiScaleFactor, 90/uiScaleFactor), string.Empty, mySkin))
					{
						AudioSource.PlayClipAtPoint(click, transform.position);
						bagOn = false;
						StartCoroutine(InitializeStore());
					}
				}

				if (gunUnlocked[pageNumber*3-2] == 1)
		    	{
					GUI.DrawTexture(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 - 80/uiScaleFactor, 366/uiScaleFactor, 90/uiScaleFactor), btnGun[pageNumber*3-2]);
					if (GUI.Button(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 - 80/uiScaleFactor, 366/uiScaleFactor, 90/uiScaleFactor), string.Empty, mySkin))
					{
						AudioSource.PlayClipAtPoint(click, transform.position);
						gunType = gunSlots[pageNumber*3-2];
						if (chosenGun[0] == 12) chosenGun[0] = gunType-1; else chosenGun[1] = gunType-1;
					}
				} else {
					GUI.DrawTexture(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 - 80/uiScaleFactor, 366/uiScaleFactor, 90/uiScaleFactor), btnGunLocked[pageNumber*3-2]);
					if (GUI.Button(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 - 80/uiScaleFactor, 366/uiScaleFactor, 90/uiScaleFactor), string.Empty, mySkin))
					{
						AudioSource.PlayClipAtPoint(click, transform.position);
						bagOn = false;
						StartCoroutine(InitializeStore());
					}
				}
				
				if (gunUnlocked[pageNumber*3-1] == 1)
		    	{
					GUI.DrawTexture(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 366/uiScaleFactor, 90/uiScaleFactor), btnGun[pageNumber*3-1]);
					if (GUI.Button(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 366/uiScaleFactor, 90/uiScaleFactor), string.Empty, mySkin))
					{
						AudioSource.PlayClipAtPoint(click, transform.position);
						gunType = gunSlots[pageNumber*3-1];
						if (chosenGun[0] == 12) chosenGun[0] = gunType-1; else chosenGun[1] = gunType-1;
					}
				} else {
					GUI.DrawTexture(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 366/uiScaleFactor, 90/uiScaleFactor), btnGunLocked[pageNumber*3-1]);
					if (GUI.Button(new Rect(Screen.width/2 - 183/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 366/uiScaleFactor, 90/uiScaleFactor), string.Empty, mySkin))
					{
						AudioSource.PlayClipAtPoint(click, transform.position);
						bagOn = false;
						StartCoroutine(InitializeStore());
					}
				}

				GUI.DrawTexture(new Rect(Screen.width/2 + 240/uiScaleFactor, Screen.height/2 - 170/uiScaleFactor, 109/uiScaleFactor, 109/uiScaleFactor), texButtonsArrowR);
				// GUI.Button is evaluated before the bound check, so the button still exists at
				// the last page but does nothing there.
				if (GUI.Button(new Rect(Screen.width/2 + 240/uiScaleFactor, Screen.height/2 - 170/uiScaleFactor, 109/uiScaleFactor, 109/uiScaleFactor), string.Empty, mySkin) && pageNumber < pageNumberMax)
				{
					AudioSource.PlayClipAtPoint(triggerEmpty, transform.position);
					pageNumber++;
				}
			
				GUI.DrawTexture(new Rect(Screen.width/2 - 350/uiScaleFactor, Screen.height/2 - 170/uiScaleFactor, 109/uiScaleFactor, 109/uiScaleFactor), texButtonsArrowL);
				if (GUI.Button(new Rect(Screen.width/2 - 350/uiScaleFactor, Screen.height/2 - 170/uiScaleFactor, 109/uiScaleFactor, 109/uiScaleFactor), string.Empty, mySkin) && pageNumber > 1)
				{
					AudioSource.PlayClipAtPoint(triggerEmpty, transform.position);
					pageNumber--;
				}
				// Engage appears only once both slots are filled.
				if ((chosenGun[0] != 12) && (chosenGun[1] != 12))
				{
					GUI.DrawTexture(new Rect(Screen.width - 160/uiScaleFactor, Screen.height - 160/uiScaleFactor, 155/uiScaleFactor, 155/uiScaleFactor), btnEngage);
					if (GUI.Button(new Rect(Screen.width - 165 / uiScaleFactor, Screen.height - 165 / uiScaleFactor, 155 / uiScaleFactor, 155 / uiScaleFactor), string.Empty, mySkin))
					{
						AudioSource.PlayClipAtPoint(click, transform.position);
						// Copies both guns' scope transforms and materials into the two switch
						// slots before the level starts.
						ScopesToSwitch[0] = ScopesTransforms[chosenGun[0]];
						scopeMaterialsSwitch[0] = scopeMaterials[chosenGun[0]];
						reticleMaterialsSwitch[0] = reticleMaterials[chosenGun[0]];
						reticleLightMaterialsSwitch[0] = reticleLightMaterials[chosenGun[0]];
						ScopesToSwitch[1] = ScopesTransforms[chosenGun[1]];
						scopeMaterialsSwitch[1] = scopeMaterials[chosenGun[1]];
						reticleMaterialsSwitch[1] = reticleMaterials[chosenGun[1]];
						reticleLightMaterialsSwitch[1] = reticleLightMaterials[chosenGun[1]];
						// StartCoroutine runs InitializeLevelParameters up to its first yield
						// right away, so sameGunCase and the level values are set before
						// SwitchWeapon shows the first gun.
						StartCoroutine(InitializeLevelParameters());
						
						SwitchWeapon();
						bagOn = false;
					}
				}
				
				GUI.DrawTexture(new Rect(5/uiScaleFactor, Screen.height - 160/uiScaleFactor, 155/uiScaleFactor, 155/uiScaleFactor), btnBack);
				if (GUI.Button(new Rect(5 / uiScaleFactor, Screen.height - 160 / uiScaleFactor, 155 / uiScaleFactor, 155 / uiScaleFactor), string.Empty, mySkin))
				{
					AudioSource.PlayClipAtPoint(click, transform.position);
					bagOn = false;
					missionLegendOn = true;
				}
			}
				
			
		}
		if (!mainMenuOn)
		{
			// Draws the damage and death overlays at their current alpha, then restores white so
			// later drawing is not tinted.
			GUI.color = new Color(1, 1, 1, textureDamageAlpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), textureDamage);
			GUI.color = new Color(1, 1, 1, textureDeathAlpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), textureDeath);
			GUI.color = Color.white;
			if (!completeOn)
			{
            // Health, timer and score backgrounds use raw pixel positions near the top centre and
            // do not scale. The timer shows minutes and seconds as two digits each, for example
            // 01:05.
            GUI.DrawTexture(new Rect(Screen.width / 2 + 30, 5, 97, 37), texTimerBG);
            GUI.DrawTexture(new Rect(Screen.width / 2 - 115, 5, 118, 37), texScoreBG);
            if (health > 20) GUI.Label(new Rect(Screen.width / 2 + 75, 12, 50, 20), health.ToString("f0"), skinSmallWhiteText);
            else GUI.Label(new Rect(Screen.width / 2 + 75, 12, 50, 20), health.ToString("f0"), redText);
            GUI.Label(new Rect(Screen.width / 2 - 70, 12, 50, 20), (timeLeftMinutes).ToString("00"), skinSmallWhiteText);
            GUI.Label(new Rect(Screen.width / 2 - 45, 12, 50, 20), ":", skinSmallWhiteText);
            GUI.Label(new Rect(Screen.width / 2 - 35, 12, 50, 20), (timeLeft).ToString("00"), skinSmallWhiteText);
			
			
			
			if (!gameStoped)
			{
				if (joystickOn != 0)
				{
                	// Draws the joystick ring and knob. GUI y is flipped from touch y, so
                	// Screen.height - centre.y is the centre's GUI row.
                	GUI.DrawTexture(new Rect(_joystickCenter.x - zoneRadius, Screen.height - _joystickCenter.y - zoneRadius, zoneRadius * 2, zoneRadius * 2), areaTexture, ScaleMode.ScaleToFit);
					GUI.DrawTexture(new Rect(_joystickCenter.x + (joyTouch.x - touchSize), Screen.height - _joystickCenter.y - (joyTouch.y + touchSize), touchSize * 2, touchSize * 2), touchTexture, ScaleMode.ScaleToFit);
				}
		
			  GUI.DrawTexture(new Rect(Screen.width - 169/uiScaleFactor, Screen.height - 169/uiScaleFactor, 164/uiScaleFactor, 164/uiScaleFactor), texButtonsFire);
			  
			  GUI.DrawTexture(new Rect(Screen.width - 129/uiScaleFactor, Screen.height - 300/uiScaleFactor, 124/uiScaleFactor, 124/uiScaleFactor), texButtonsReload);
			  
			  if (hasLight) GUI.DrawTexture(new Rect(Screen.width / 2 + 150 / uiScaleFactor, Screen.height / 2 - 50 / uiScaleFactor, 100 / uiScaleFactor, 100 / uiScaleFactor), btnIllum);
			  if (hasZoom) GUI.DrawTexture(new Rect(Screen.width / 2 - 240 / uiScaleFactor, Screen.height / 2 - 100 / uiScaleFactor, 100 / uiScaleFactor, 200 / uiScaleFactor), btnZoom);
			  if (!sameGunCase) GUI.DrawTexture(new Rect(5 / uiScaleFactor, 5 / uiScaleFactor, 124 / uiScaleFactor, 124 / uiScaleFactor), texButtonsBag);
			
			  if (gunOn)
			  {
			  // Ammo display only while the gun is up. The background matches the magazine
			  // capacity and is raised when the joystick occupies the corner.
			  if (joystickOn != 0) compensate = 160/uiScaleFactor; else compensate = 0;
			  if (magazineCapacity == 30) GUI.DrawTexture(new Rect(4/uiScaleFactor, Screen.height - 190/uiScaleFactor - compensate, 38/uiScaleFactor, 186/uiScaleFactor), texRoundsBG30);
			  if (magazineCapacity == 20) GUI.DrawTexture(new Rect(4/uiScaleFactor, Screen.height - 130/uiScaleFactor - compensate, 38/uiScaleFactor, 126/uiScaleFactor), texRoundsBG20);
			  if (magazineCapacity == 10) GUI.DrawTexture(new Rect(4/uiScaleFactor, Screen.height - 70/uiScaleFactor - compensate, 38/uiScaleFactor, 66/uiScaleFactor), texRoundsBG10);
			  if (magazineCapacity == 1) GUI.DrawTexture(new Rect(4/uiScaleFactor, Screen.height - 16/uiScaleFactor - compensate, 38/uiScaleFactor, 12/uiScaleFactor), texRoundsBG1);
			  
			  // The group moves down by the clipped height while the texture inside moves up by
			  // the same amount. The rounds stay in place and their top part is cut off as ammo
			  // runs down.
			  Rect groupPosition = new Rect(7/uiScaleFactor, Screen.height - 187/uiScaleFactor + roundsClipFactor/uiScaleFactor - compensate, roundsTexSizeX/uiScaleFactor, roundsTexSizeY/uiScaleFactor);
			  GUI.BeginGroup(groupPosition);
				if (gunOn) GUI.DrawTexture(new Rect(0, -roundsClipFactor/uiScaleFactor, roundsTexSizeX/uiScaleFactor, roundsTexSizeY/uiScaleFactor), texRounds);
			  GUI.EndGroup();
			  }
			
			if ((!gameStoped) && (!isPaused)) GUI.DrawTexture(new Rect(Screen.width - 129/uiScaleFactor, 5/uiScaleFactor, 124/uiScaleFactor, 124/uiScaleFactor), texButtonsPause); 
			}
			}
			// Result panel shown after LevelWin or LevelLose. Repeat returns to the same level's
			// description and Main returns to the first menu. Both hide the scopes first.
			if (completeOn)
			{
				if (levelPassed)
					{
					
						GUI.DrawTexture(new Rect(Screen.width/2 - 300/uiScaleFactor, Screen.height/2 - 140/uiScaleFactor, 600/uiScaleFactor, 292/uiScaleFactor), MenuWinBG);
						GUI.DrawTexture(new Rect(Screen.width/2 - 170/uiScaleFactor, Screen.height/2 - 70/uiScaleFactor, 349/uiScaleFactor, 34/uiScaleFactor), textGoodJob);
						
					
						GUI.DrawTexture(new Rect(Screen.width/2 - 260/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), texButtonsRepeat);
						if (GUI.Button(new Rect(Screen.width/2 - 260/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), string.Empty, mySkin))
						{
							AudioSource.PlayClipAtPoint(click, transform.position);
							ResetScopes();
							completeOn = false;
							mainMenuOn = true;
							missionLegendOn = true;
							
						}
					
					
						// Next is offered unless this was the last level. It switches levelNumber
						// to nextLevel and opens that description.
						if (levelNumber != lastLevel) 
						{
						GUI.DrawTexture(new Rect(Screen.width/2 + 170/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), texButtonsNext);
						if (GUI.Button(new Rect(Screen.width/2 + 170/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), string.Empty, mySkin))
						{
							levelNumber = nextLevel;
							AudioSource.PlayClipAtPoint(click, transform.position);
							ResetScopes();
							completeOn = false;
							mainMenuOn = true;
							missionLegendOn = true;
						}}
						GUI.DrawTexture(new Rect(Screen.width/2 - 40/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), texButtonsMain);
						if (GUI.Button(new Rect(Screen.width/2 - 40/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), string.Empty, mySkin))
						{
							AudioSource.PlayClipAtPoint(click, transform.position);
							ResetScopes();
							completeOn = false;
							mainMenuOn = true;
							firstMenuOn = true;
						}
					}
				
				
				if (!levelPassed)
				{
					GUI.DrawTexture(new Rect(Screen.width/2 - 300/uiScaleFactor, Screen.height/2 - 140/uiScaleFactor, 600/uiScaleFactor, 292/uiScaleFactor), MenuLoseBG);
					GUI.DrawTexture(new Rect(Screen.width/2 - 150/uiScaleFactor, Screen.height/2 - 70/uiScaleFactor, 301/uiScaleFactor, 34/uiScaleFactor), textTooBad);
					
						GUI.DrawTexture(new Rect(Screen.width/2 - 260/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), texButtonsRepeat);
						if (GUI.Button(new Rect(Screen.width/2 - 260/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), string.Empty, mySkin))
						{
							AudioSource.PlayClipAtPoint(click, transform.position);
							ResetScopes();
							completeOn = false;
							mainMenuOn = true;
							missionLegendOn = true;
						}
					GUI.DrawTexture(new Rect(Screen.width/2 - 40/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), texButtonsMain);
						if (GUI.Button(new Rect(Screen.width/2 - 40/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), string.Empty, mySkin))
						{
							AudioSource.PlayClipAtPoint(click, transform.position);
							ResetScopes();
							completeOn = false;
							mainMenuOn = true;
							firstMenuOn = true;
						}
				}
		
			}
				// Pause panel. Unpause here sets the flags directly, without ResumeGame's delay.
				// Options swaps this panel for the settings panel.
				if ((isPaused) && (pauseMenuOn))
				{
				if (isPaused) 
				{
				GUI.DrawTexture(new Rect(Screen.width - 129/uiScaleFactor, 5/uiScaleFactor, 124/uiScaleFactor, 124/uiScaleFactor), texButtonsUnpause);
				
				if (GUI.Button(new Rect(Screen.width - 129/uiScaleFactor, 5/uiScaleFactor, 124/uiScaleFactor, 124/uiScaleFactor), string.Empty, mySkin))
					{
						isPaused = false;
					    pauseMenuOn = false;
						optionsMenuOn = false;
						gameStoped = false;
						textureBlackAlpha = 0;		
					}
				}
				GUI.DrawTexture(new Rect(Screen.width/2 - 300/uiScaleFactor, Screen.height/2 - 140/uiScaleFactor, 600/uiScaleFactor, 292/uiScaleFactor), MenuWinBG);
						
					
						GUI.DrawTexture(new Rect(Screen.width/2 - 260/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), texButtonsRepeat);
						if (GUI.Button(new Rect(Screen.width/2 - 260/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), string.Empty, mySkin))
						{
							AudioSource.PlayClipAtPoint(click, transform.position);
							ResetScopes();
							completeOn = false;
							mainMenuOn = true;
							missionLegendOn = true;
						}
					
					
							GUI.DrawTexture(new Rect(Screen.width/2 + 170/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), texButtonsOptionsSmall);
							if (GUI.Button(new Rect(Screen.width/2 + 170/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), string.Empty, mySkin))
							{
								AudioSource.PlayClipAtPoint(click, transform.position);
								pauseMenuOn = false;
								optionsMenuOn = true;								
							}
					
						GUI.DrawTexture(new Rect(Screen.width/2 - 40/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), texButtonsMain);
						if (GUI.Button(new Rect(Screen.width/2 - 40/uiScaleFactor, Screen.height/2 + 25/uiScaleFactor, 93/uiScaleFactor, 93/uiScaleFactor), string.Empty, mySkin))
						{
							AudioSource.PlayClipAtPoint(click, transform.position);
							ResetScopes();
							completeOn = false;
							mainMenuOn = true;
							firstMenuOn = true;
						}
				}
        }
        // Settings panel used from the main menu and from pause. It has three control modes
        // (joystick, accelerometer, inverted accelerometer) and three sensitivity presets, with
        // radio marks for the current choice. The changes are saved only by SaveGunsAndLevels.
        if (optionsMenuOn)
        {
        	GUI.DrawTexture(new Rect(Screen.width/2 - 225/uiScaleFactor, Screen.height/2 - 225/uiScaleFactor, 450/uiScaleFactor, 450/uiScaleFactor), optionsMenuBG);
		
			if (mainMenuOn) 
			{
			GUI.DrawTexture(new Rect(5/uiScaleFactor, Screen.height - 160/uiScaleFactor, 155/uiScaleFactor, 155/uiScaleFactor), btnBack);
			if (GUI.Button(new Rect(5 / uiScaleFactor, Screen.height - 160 / uiScaleFactor, 155 / uiScaleFactor, 155 / uiScaleFactor), string.Empty, mySkin))
				{
					AudioSource.PlayClipAtPoint(click, transform.position);
					optionsMenuOn = false;
					firstMenuOn = true;
				}
			}
			// Opened from the pause panel, the settings offer unpause instead of Back.
			if ((!mainMenuOn)&&(isPaused)) 
			{
			GUI.DrawTexture(new Rect(Screen.width - 129/uiScaleFactor, 5/uiScaleFactor, 124/uiScaleFactor, 124/uiScaleFactor), texButtonsUnpause);
				
			if (GUI.Button(new Rect(Screen.width - 129/uiScaleFactor, 5/uiScaleFactor, 124/uiScaleFactor, 124/uiScaleFactor), string.Empty, mySkin))
				{
					isPaused = false;
				    pauseMenuOn = false;
					optionsMenuOn = false;
					gameStoped = false;
					textureBlackAlpha = 0;		
				}
			}
			
			
			if (GUI.Button(new Rect(Screen.width/2 - 200/uiScaleFactor, Screen.height/2 - 200/uiScaleFactor, 400/uiScaleFactor, 80/uiScaleFactor), string.Empty, mySkin))
			{
				AudioSource.PlayClipAtPoint(click, transform.position);
				joystickOn = 1;
			}
			
			if (GUI.Button(new Rect(Screen.width/2 - 200/uiScaleFactor, Screen.height/2 - 100/uiScaleFactor, 400/uiScaleFactor, 80/uiScaleFactor), string.Empty, mySkin))
			{
				AudioSource.PlayClipAtPoint(click, transform.position);
				joystickOn = 0;
				accelInverse = 1.0f;
			}
		
			if (GUI.Button(new Rect(Screen.width/2 - 200/uiScaleFactor, Screen.height/2 - 10/uiScaleFactor, 400/uiScaleFactor, 80/uiScaleFactor), string.Empty, mySkin))
			{
				AudioSource.PlayClipAtPoint(click, transform.position);
				joystickOn = 0;
				accelInverse = -1.0f;
			}
			
			if (GUI.Button(new Rect(Screen.width/2 - 192/uiScaleFactor, Screen.height/2 + 85/uiScaleFactor, 100/uiScaleFactor, 100/uiScaleFactor), string.Empty, mySkin))
			{
				AudioSource.PlayClipAtPoint(click, transform.position);
				sensetivity = 0.2f;
			}
			if (GUI.Button(new Rect(Screen.width/2 - 50/uiScaleFactor, Screen.height/2 + 85/uiScaleFactor, 100/uiScaleFactor, 100/uiScaleFactor), string.Empty, mySkin))
			{
				AudioSource.PlayClipAtPoint(click, transform.position);
				sensetivity = 0.9f;
			}
			if (GUI.Button(new Rect(Screen.width/2 + 90/uiScaleFactor, Screen.height/2 + 85/uiScaleFactor, 100/uiScaleFactor, 100/uiScaleFactor), string.Empty, mySkin))
			{
				AudioSource.PlayClipAtPoint(click, transform.position);
				sensetivity = 1.9f;
			}
			
			if (joystickOn == 1) GUI.DrawTexture(new Rect(Screen.width/2 + 119/uiScaleFactor, Screen.height/2 - 181/uiScaleFactor, 46/uiScaleFactor, 46/uiScaleFactor), btnRadio);
			else 
			{
				if (accelInverse == -1.0f) GUI.DrawTexture(new Rect(Screen.width/2 + 119/uiScaleFactor, Screen.height/2 + 9/uiScaleFactor, 46/uiScaleFactor, 46/uiScaleFactor), btnRadio);
				if (accelInverse == 1.0f) GUI.DrawTexture(new Rect(Screen.width/2 + 119/uiScaleFactor, Screen.height/2 - 82/uiScaleFactor, 46/uiScaleFactor, 46/uiScaleFactor), btnRadio);
			}
			
			if (sensetivity == 0.2f) GUI.DrawTexture(new Rect(Screen.width/2 - 164/uiScaleFactor, Screen.height/2 + 121/uiScaleFactor, 46/uiScaleFactor, 46/uiScaleFactor), btnRadio);
			if (sensetivity == 0.9f) GUI.DrawTexture(new Rect(Screen.width/2 - 23/uiScaleFactor, Screen.height/2 + 121/uiScaleFactor, 46/uiScaleFactor, 46/uiScaleFactor), btnRadio);
			if (sensetivity == 1.9f) GUI.DrawTexture(new Rect(Screen.width/2 + 119/uiScaleFactor, Screen.height/2 + 121/uiScaleFactor, 46/uiScaleFactor, 46/uiScaleFactor), btnRadio);

		}
        // Drawn last so the loading overlay covers every other panel while isLoading is set.
        if (isLoading)
        {
        	GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loadingBG);
            GUI.Label(new Rect(20, 10, 200, 30), "Loading...",mySkin);
        }
	}
}
