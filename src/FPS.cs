/*
 * Runs the player's gun position in a mobile shooting game: scene setup, on-screen controls,
 * aiming, hit-scan firing, reloads, player damage, pause and resume, mission progress and the
 * game-over score count-up. Start wires scene objects and dialog buttons, hides the weapon
 * children and plays an objective banner; when the banner leaves, ObjectiveDisplayCompleted shows
 * the weapon and plays animation. Events added to "Show" then call StartLoadingWeapon and
 * StartGameNowEvent, which starts the timer and sets GameConstants.isGameStarted. Update and OnGUI
 * act only while the static flags in GameConstants (started, paused, over, fire enabled) allow it.
 * Other scripts share these flags, and Area objects receive this component in Start.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Linq;

public class FPS : MonoBehaviour
{

	/// <summary>
	/// nosel is where bullets spawn; SetWeaponPosition turns it toward the aim point, so bullet
	/// velocity follows its forward axis.
	/// </summary>
	public Transform nosel, spark;
	/// <summary>
	/// Minimum seconds between shots; Update sets nextFire to Time.time plus this value after each
	/// shot.
	/// </summary>
	public float fireRate = 0.5F;
	public float speed = 120f;
	/// <summary>
	/// Forward speed given to each bullet; a headshot sets it to 0 for that shot and the next shot
	/// resets it to 130.
	/// </summary>
	int bulletSpeed = 130;
	/// <summary>
	/// Rounds left in the current magazine; SetWeaponStats sets the starting size and
	/// ReloadCompleteEvent refills it to 30, or 10 for MK11.
	/// </summary>
	public int bulletsPerMagazine = 30;
	/// <summary>
	/// Firing is allowed only while totalBullets plus bulletsPerMagazine is above zero.
	/// </summary>
	public int totalBullets = 20;
	/// <summary>
	/// Index into healthBars; DoDamage decrements it each time a bar is removed.
	/// </summary>
	public int health = 10;
	/// <summary>
	/// Hit counter between bar removals. Starting at 1, the 2nd hit removes a bar; after that it
	/// resets to 5, so each later bar falls on every 6th hit (5,4,3,2,1,0,-1).
	/// </summary>
	public int healthHitOffset = 1;
	public GameObject LoadingBackground;
	public GameObject prefab_timer;
	private ParticleAnimator sparkAnimator;
	/// <summary>
	/// Time.time after which the next shot may fire.
	/// </summary>
	internal float nextFire;
	/// <summary>
	/// Both sources are added to this object in Start so the reload and slow-bullet sounds can be
	/// stopped or paused apart from one-shot effects.
	/// </summary>
	AudioSource audio_slowBullet, audio_weaponReload;
	AudioClip sound_fire, sound_explosion1, sound_slowBullet, sound_metalHit, sound_buildingHit, sound_reloadWeapon, sound_reloadWeapon1, sound_scoreCounter;
	GUISkin timeFont;
	public GameObject[] Detonators;
	RaycastHit hit;
	Ray ray;
	/// <summary>
	/// Toggled by the zoom button; true means the main camera's field of view is 20, false means
	/// 60.
	/// </summary>
	bool isZoom;
	public Texture2D crosshair, crosshair2, selectedCrosshair, fireButton, zoomButton, bar_score;
	public GUISkin skin_text_score;
	/// <summary>
	/// Stored in GUI coordinates with the origin at the top left; isInBounds flips touch y before
	/// testing them.
	/// </summary>
	Rect fireButtonRect, zoomButtonRect;
	/// <summary>
	/// rotationX and rotationY are the yaw and pitch applied to the grandparent rig; minutes holds
	/// the timer's minute part between updates.
	/// </summary>
	float
		rotationX,
		rotationY,
		minutes;
	int pointsDivider = 1;
	SpriteRenderer d;
	GameObject damage, muzzleFlash;
	public GameObject prefab_bullet;
	/// <summary>
	/// Created in Start by CreateTimer; paused, resumed and read for the HUD clock and the
	/// mission-time check.
	/// </summary>
	GameTimer gameTimer;
	/// <summary>
	/// While true Update skips all fire input; the "Reload" animation's event clears it.
	/// </summary>
	bool isReloading;
	// ui stuff
	GameObject gameOverDialog, gamePauseDialog, ScoreAndTimePanel, objectiveText;
	DialogButton pauseButton, resumeButton, homeButton, restartButton, submitScoreButton, nextMissionButton, gameover_button_restart, gameover_button_home;
	TextMesh gameover_text_kills, gameover_text_points, gameover_text_time, text_kills, text_time, text_points;
	/// <summary>
	/// Holds HealthBar1 to HealthBar10 at indexes 0 to 9.
	/// </summary>
	GameObject[] healthBars;
	Rect crossHairRect;
	/// <summary>
	/// Values currently shown on the game-over screen; Update raises them each frame toward the
	/// real totals.
	/// </summary>
	int killCount, pointsCount;
	AudioClip sound_buttonClick;
	/// <summary>
	/// Local position of the grandparent rig saved in Start, restored by resetPosition after a
	/// shake.
	/// </summary>
	Vector3 previousPosition;
	/// <summary>
	/// Maps a key of the form "l{level}m{mission}" to the enemy count shown in the objective text.
	/// </summary>
	public Hashtable missionList;
	/// <summary>
	/// Delay before the weapon's starting sound plays; set per weapon in Start.
	/// </summary>
	float startLoadingDelay;

    /// <summary>
    /// Recomputed every frame from touches, the mouse or the space key.
    /// </summary>
    bool isFiring = false;
    /// <summary>
    /// sx and sy hold the last pointer position so OnTouchMoved can get per-move deltas; maxOffsetX
    /// and maxOffsetY add those deltas up and are clamped.
    /// </summary>
    float sx=0, sy=0, maxOffsetX=0, maxOffsetY=0;

    /// <summary>
    /// Builds the key from the current level and mission, for example level 2 mission 3 gives
    /// "l2m3" and 40. A key outside levels 1-3 or missions 1-3 gives null, and unboxing null to int
    /// throws. Works only after Start has filled the table.
    /// </summary>
    public int GetCurrentMissionStats() {
        return (int) missionList["l" + GameConstants.levelNo + "m" + GameConstants.missionNo];
    }

    /// <summary>
    /// Order matters here: GameConstants is reset before scores are read from PlayerPrefs, and the
    /// weapon children are hidden and animation stopped only after the weapon stats and animation
    /// events are set up.
    /// </summary>
    void Start()
    {
        Achievements.Reset();
        GameConstants.Reset();

        missionList = new Hashtable();
        missionList.Add("l1m1", 10);
        missionList.Add("l1m2", 25);
        missionList.Add("l1m3", 30);

        missionList.Add("l2m1", 20);
        missionList.Add("l2m2", 30);
        missionList.Add("l2m3", 40);

        missionList.Add("l3m1", 15);
        missionList.Add("l3m2", 30);
        missionList.Add("l3m3", 35);

        // Each object tagged "Area" gets this component so it can call back into it.
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Area");
        for (int m = 0; m < gos.Length; m++)
        {
            gos[m].GetComponent<Area>().SetPlayer(this.transform.gameObject.GetComponent<FPS>());
        }
        // Kill and point totals carry over between sessions through PlayerPrefs.
        GameConstants.totalKills = PlayerPrefs.GetInt("totalKills", 0);

        GameObject headShotText = GameObject.Find("HeadshotText").gameObject;
        // Alpha 0 hides the headshot text until something else fades it in.
        headShotText.renderer.material.color = new Color(1, 1, 1, 0);

        GameConstants.totalPoints = PlayerPrefs.GetInt("points");

        gamePauseDialog = GameObject.Find("GamePauseDialog");
        gameOverDialog = GameObject.Find("GameOverDialog");
        objectiveText = GameObject.Find("ObjectiveText");

        pauseButton = GameObject.Find("PauseButton").GetComponent<DialogButton>();
        // Every dialog button is hooked here; both restart buttons and both home buttons share a
        // handler.
        pauseButton.TouchDown_Click_Event += PauseButton_OnClick;

        resumeButton = GameObject.Find("ResumeButton").GetComponent<DialogButton>();
        resumeButton.TouchDown_Click_Event += ResumeGameButton_OnClick;

        homeButton = GameObject.Find("HomeButton").GetComponent<DialogButton>();
        homeButton.TouchDown_Click_Event += HomeButton_OnClick;

        restartButton = GameObject.Find("RestartButton").GetComponent<DialogButton>();
        restartButton.TouchDown_Click_Event += RestartButton_OnClick;

        gameover_button_restart = GameObject.Find("gameover_button_restart").GetComponent<DialogButton>();
        gameover_button_restart.TouchDown_Click_Event += RestartButton_OnClick;

        gameover_button_home = GameObject.Find("gameover_button_home").GetComponent<DialogButton>();
        gameover_button_home.TouchDown_Click_Event += HomeButton_OnClick;

        submitScoreButton = GameObject.Find("SubmitScoreButton").GetComponent<DialogButton>();
        submitScoreButton.TouchDown_Click_Event += SubmitScoreButton_OnClick;

        nextMissionButton = GameObject.Find("gameover_button_nextMission").GetComponent<DialogButton>();
        nextMissionButton.TouchDown_Click_Event += nextMissionButton_OnClick;

        // Static event subscription; OnDestroy removes it so a destroyed component is not called
        // after a scene change.
        GooglePlayCenterWrapper.onSignInSucceededEvent += onSignInSucceededEventListener;

        selectedCrosshair = crosshair;
        // Centres the crosshair on screen at 1/1.2 of its scaled size; if Utils.getX(width) gives
        // 120, the rect is 100 wide and starts at Screen.width/2 - 50.
        crossHairRect = new Rect(Screen.width / 2 - Utils.getX(selectedCrosshair.width) / 2f / 1.2f, Screen.height / 2 - Utils.getY(selectedCrosshair.height) / 2f / 1.2f, Utils.getX(selectedCrosshair.width) / 1.2f, Utils.getY(selectedCrosshair.height) / 1.2f);

        ScoreAndTimePanel = GameObject.Find("Scoring Panel");
        gameover_text_time = GameObject.Find("text_time").GetComponent<TextMesh>();
        gameover_text_points = GameObject.Find("text_points").GetComponent<TextMesh>();
        gameover_text_kills = GameObject.Find("text_kills").GetComponent<TextMesh>();

        sound_buttonClick = (AudioClip)Resources.Load("Sound/Button Click2", typeof(AudioClip));

        text_kills = GameObject.Find("ScoreKillText").GetComponent<TextMesh>();
        text_time = GameObject.Find("ScoreTimeText").GetComponent<TextMesh>();
        text_points = GameObject.Find("ScorePointsText").GetComponent<TextMesh>();

        text_points.text = GameConstants.totalPoints + string.Empty;
        prefab_timer = GameObject.Find("Timer");

        gamePauseDialog.SetActive(false);
        gameOverDialog.SetActive(false);

        text_kills.text = GameConstants.totalKills + string.Empty;

        Screen.orientation = ScreenOrientation.Landscape;
        // The fire sound file is named after the selected weapon.
        sound_fire = (AudioClip)Resources.Load("Sound/" + GameConstants.SelectedWeaponName, typeof(AudioClip));
        sound_explosion1 = (AudioClip)Resources.Load("Sound/NearExplosionA", typeof(AudioClip));
        sound_slowBullet = (AudioClip)Resources.Load("Sound/Slow Bullet shoot sound effect1", typeof(AudioClip));
        sound_reloadWeapon = (AudioClip)Resources.Load("Sound/Gun Loading", typeof(AudioClip));
        sound_reloadWeapon1 = (AudioClip)Resources.Load("Sound/Gun Loading1", typeof(AudioClip));
        sound_scoreCounter = (AudioClip)Resources.Load("Sound/countdown", typeof(AudioClip));
        fireButton = (Texture2D)Resources.Load("Images/Gameplay/" + "Fire", typeof(Texture2D));
        zoomButton = (Texture2D)Resources.Load("Images/Gameplay/" + "zoom", typeof(Texture2D));
        timeFont = (GUISkin)Resources.Load("GUISkins/" + "TimeFont", typeof(Texture2D));

        muzzleFlash = transform.FindChild("muzzle_flash").gameObject;
        muzzleFlash.animation["Flash"].speed = 5f;
        muzzleFlash.SetActive(false);

        spark = transform.FindChild("Sparks");
        sparkAnimator = spark.GetComponent<ParticleAnimator>();
        // Sparks stay off until a shot turns emission on.
        sparkAnimator.particleEmitter.emit = false;


        // HealthBar1..HealthBar10 fill all 10 slots. DoDamage only touches index health - 1 while
        // health - 1 > 0, so health must start at 10 or less.
        healthBars = new GameObject[10];
        for (int i = 1; i <= 10; i++)
        {
            healthBars[i - 1] = GameObject.Find("HealthBar" + i);
        }
        
        // audio_slowBullet plays the headshot whoosh at volume 2.0, and audio_weaponReload carries
        // the starting and reloading clips.
        audio_slowBullet = this.transform.gameObject.AddComponent<AudioSource>();
        audio_slowBullet.clip = sound_slowBullet;
        audio_slowBullet.playOnAwake = false;
        audio_slowBullet.Stop();
        audio_slowBullet.loop = false;
        audio_slowBullet.volume = 2.0f;
        audio_slowBullet.rolloffMode = AudioRolloffMode.Linear;

        audio_weaponReload = this.transform.gameObject.AddComponent<AudioSource>();
        audio_weaponReload.clip = sound_reloadWeapon1;
        audio_weaponReload.playOnAwake = false;
        audio_weaponReload.Stop();
        audio_weaponReload.loop = false;
        audio_weaponReload.volume = 1.0f;
        audio_weaponReload.rolloffMode = AudioRolloffMode.Linear;

        // Both buttons are anchored at the bottom right, with the zoom button 170 scaled units
        // above the fire button. Portrait sizes them with getX, landscape with getY, and a square
        // screen mixes both.
        if (Screen.width < Screen.height)
        {
            fireButtonRect = new Rect(Screen.width - Utils.getX(fireButton.width + 30), Screen.height - Utils.getY(fireButton.height + 30), Utils.getX(fireButton.width + 20), Utils.getX(fireButton.height + 20));

            zoomButtonRect = new Rect(Screen.width - Utils.getX(zoomButton.width + 5), Screen.height - Utils.getY(zoomButton.height) - Utils.getY(170f),
                Utils.getX(zoomButton.width - 10), Utils.getX(zoomButton.height - 10));

        }
        else if (Screen.width > Screen.height)
        {
            fireButtonRect = new Rect(Screen.width - Utils.getX(fireButton.width + 30), Screen.height - Utils.getY(fireButton.height + 30), Utils.getY(fireButton.width + 20), Utils.getY(fireButton.height + 20));

            zoomButtonRect = new Rect(Screen.width - Utils.getX(zoomButton.width + 5), Screen.height - Utils.getY(zoomButton.height) - Utils.getY(170f),
                Utils.getY(zoomButton.width - 10), Utils.getY(zoomButton.height - 10));
        }
        else
        {
            fireButtonRect = new Rect(Screen.width - Utils.getX(fireButton.width + 30), Screen.height - Utils.getY(fireButton.height + 30), Utils.getX(fireButton.width + 20), Utils.getY(fireButton.height + 20));

            zoomButtonRect = new Rect(Screen.width - Utils.getX(zoomButton.width + 5), Screen.height - Utils.getY(zoomButton.height) - Utils.getY(170f),
                Utils.getX(zoomButton.width - 10), Utils.getY(zoomButton.height - 10));
        }
        // The damage overlay starts invisible; DoDamage sets its alpha to 1 and Update fades it by
        // 0.02 a frame, so it clears in about 50 frames.
        damage = GameObject.Find("Damage").gameObject;
        damage.renderer.material.color = new Color(1, 1, 1, 0);
        selectedCrosshair = crosshair;

        // Events on "Show": StartLoadingWeapon at 0 s and StartGameNowEvent at 1.09 s, so the game
        // starts only after that clip has run that far.
        AnimationEvent animationEvent = new AnimationEvent();
        animationEvent.time = 1.09F;
        animationEvent.floatParameter = 2f;
        animationEvent.functionName = "StartGameNowEvent";
        animation["Show"].clip.AddEvent(animationEvent);

        animationEvent = new AnimationEvent();
        animationEvent.time = 0F;
        animationEvent.floatParameter = 2f;
        animationEvent.functionName = "StartLoadingWeapon";
        animation["Show"].clip.AddEvent(animationEvent);

        AnimationEvent reloadEvent = new AnimationEvent();
        // Reload finishes 3.14 s into the "Reload" clip; until this event fires, isReloading stays
        // true and firing is blocked.
        reloadEvent.time = 3.14F;
        reloadEvent.floatParameter = 2f;
        reloadEvent.functionName = "ReloadCompleteEvent";
        animation["Reload"].clip.AddEvent(reloadEvent);

        gameTimer = CreateTimer(4);
        // Per-weapon stats, for example Ak47 fires every 0.15 s from a 30-round magazine with
        // "Single_Shot" at speed 5. A name matching none of these keeps the inspector values.
        if (GameConstants.SelectedWeaponName == WeaponSelectionScript.WeaponType.Ak47.ToString())
        {
            SetWeaponStats(0.15f, 30, 5f, "Single_Shot");
            muzzleFlash.animation["Flash"].speed = 6f;
            startLoadingDelay = 0.1f;
        }
        else if (GameConstants.SelectedWeaponName == WeaponSelectionScript.WeaponType.MK11.ToString())
        {
            SetWeaponStats(1f, 10, 2f, "Single_Shot");
            muzzleFlash.animation["Flash"].speed = 5f;
            startLoadingDelay = 0.25f;
        }
        else if (GameConstants.SelectedWeaponName == WeaponSelectionScript.WeaponType.M16.ToString())
        {
            SetWeaponStats(0.1f, 30, 6f, "Single_Shot");
            muzzleFlash.animation["Flash"].speed = 6f;
            startLoadingDelay = 0.2f;
        }
        else if (GameConstants.SelectedWeaponName == WeaponSelectionScript.WeaponType.HK.ToString())
        {
            SetWeaponStats(0.1f, 30, 6f, "Single_Shot");
            muzzleFlash.animation["Flash"].speed = 8f;
            startLoadingDelay = 0.6f;
        }

        // The weapon stays hidden while the objective banner is shown; ObjectiveDisplayCompleted
        // turns the children back on.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        ScoreAndTimePanel.SetActive(false);
        previousPosition = transform.parent.parent.localPosition;

        // Stops whatever played automatically so the "Show" events cannot start the game before
        // the banner finishes.
        animation.Stop();

        Utils.makeMultiresObject(objectiveText.transform);
        float fromPos = objectiveText.transform.localPosition.y;
        objectiveText.GetComponent<TextMesh>().text = "Objective: There are " + GetCurrentMissionStats() + " Enemies on board. ";
        // The banner drops in over 2 s, its child fades in after 2 s, and after 5 s it moves back
        // and calls ObjectiveDisplayCompleted on this object.
        iTween.MoveTo(objectiveText, iTween.Hash("y", Utils.getMultiObjPosX(1f), "time", 2f, "easetype", iTween.EaseType.easeInOutElastic, "islocal", true));
        objectiveText.transform.GetChild(0).renderer.material.color = new Color(objectiveText.renderer.material.color.r, objectiveText.renderer.material.color.g, objectiveText.renderer.material.color.b, 0);
        iTween.FadeTo(objectiveText.transform.GetChild(0).gameObject, iTween.Hash("amount", 1, "delay", 2f, "time", 1.0f));
        iTween.MoveTo(objectiveText, iTween.Hash("y", fromPos, "delay", 5, "time", 0.5f, "islocal", true, "oncomplete", "ObjectiveDisplayCompleted", "oncompletetarget", this.gameObject, "easetype", iTween.EaseType.easeInBack));
    }

    /// <summary>
    /// Called by iTween when the objective banner leaves. It reactivates every child, then turns
    /// the muzzle flash back off because it must only appear while shooting. It plays the default
    /// animation and shows the score panel.
    /// </summary>
    public void ObjectiveDisplayCompleted()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            this.transform.GetChild(i).gameObject.SetActive(true);
        }

        transform.Find("muzzle_flash").gameObject.SetActive(false);
        animation.Play();
        ScoreAndTimePanel.SetActive(true);
    }


    /// <summary>
    /// Sets fire interval and magazine size and sets the speed of the named animation state; Start
    /// calls it once per weapon.
    /// </summary>
    public void SetWeaponStats(float fireRate_, int bulletsPerMagazine_, float animationSpeed, string animationName)
    {
        this.fireRate = fireRate_;
        this.bulletsPerMagazine = bulletsPerMagazine_;
        animation[animationName].speed = animationSpeed;
    }

    /// <summary>
    /// Called when a mission is won. It grants the headshot achievement only once, using a
    /// PlayerPrefs flag. It shows the win dialog and advances to the next mission.
    /// </summary>
    public void missionSuccessfull()
    {
        if (Achievements.isLevelCompletedWithHeadshots && PlayerPrefs.GetInt("levelCompleteWithHeadshot", 0) == 0)
        {
            PlayerPrefs.SetInt("levelCompleteWithHeadshot", 1);
            GooglePlayCenterWrapper.unlockAchievement(GooglePlayCenterWrapper.achievement_headshots_only);
        }

        // Elapsed seconds from the timer are passed to the time achievement check.
        Achievements.CheckTime(gameTimer.GetElapsedTime());

        gameOverDialog.SetActive(true);
        nextMissionButton.gameObject.SetActive(true);
        gameover_button_restart.gameObject.SetActive(false);
        gameover_text_time.text = text_time.text;

        // Level 3 mission 3 is the last: the next button is hidden, restart is shown, and the
        // numbers stay at 3/3.
        if (GameConstants.levelNo >= 3 && GameConstants.missionNo >= 3)
        {
            nextMissionButton.gameObject.SetActive(false);
            gameover_button_restart.gameObject.SetActive(true);
            GameConstants.levelNo = 3;
            GameConstants.missionNo = 3;
        }
        else
        {
            // Example: level 1 mission 3 becomes mission 4, which wraps to mission 1 of level 2.
            GameConstants.missionNo++;
            if (GameConstants.missionNo > 3)
            {
                GameConstants.missionNo = 1;
                GameConstants.levelNo++;
            }
            if (GameConstants.levelNo > 3)
            {
                GameConstants.levelNo = 1;
            }
        }
        // Unlocks the mission just advanced to, for example "l2m1"; after the last mission it sets
        // "l3m3" again.
        PlayerPrefs.SetInt("l" + GameConstants.levelNo + "m" + GameConstants.missionNo, 1);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Loads scene "Level" plus the level number, which missionSuccessfull has already advanced, so
    /// mission 2 of a level reloads the same scene.
    /// </summary>
    public void nextMissionButton_OnClick(GameObject sender)
    {
        PlayButtonSound();
        GameConstants.isGameOver = false;
        
        Application.LoadLevel("Level" + GameConstants.levelNo);
    }

    /// <summary>
    /// Submits the saved kill total and opens the leaderboard when signed in; otherwise it only
    /// starts sign-in.
    /// </summary>
    public void SubmitScoreButton_OnClick(GameObject sender)
    {
        PlayButtonSound();
        if (GooglePlayCenterWrapper.isSignedIn())
        {
            GooglePlayCenterWrapper.SubmitScore(GooglePlayCenterWrapper.leaderboard_kill_board, PlayerPrefs.GetInt("totalKills"));
            GooglePlayCenterWrapper.showLeaderboard(GooglePlayCenterWrapper.leaderboard_kill_board);
        }
        else
        {
            GooglePlayCenterWrapper.beginSignIn();
        }
    }

    /// <summary>
    /// Runs after a successful sign-in and only opens the kill leaderboard; it submits nothing.
    /// </summary>
    public void onSignInSucceededEventListener()
    {
        GooglePlayCenterWrapper.showLeaderboard(GooglePlayCenterWrapper.leaderboard_kill_board);

    }

    /// <summary>
    /// Called by the "Show" event at 0 s. It swaps the reload source's clip to the weapon's
    /// "Starting" sound and plays it after the per-weapon delay.
    /// </summary>
    public void StartLoadingWeapon(int t)
    {
        // play start loading asset
        sound_reloadWeapon1 = (AudioClip)Resources.Load("Sound/" + GameConstants.SelectedWeaponName + "Starting", typeof(AudioClip));
        audio_weaponReload.Stop();
        audio_weaponReload.clip = sound_reloadWeapon1;
        audio_weaponReload.PlayDelayed(startLoadingDelay);

    }
    /// <summary>
    /// Called by the "Show" event at 1.09 s. isGameStarted opens the gate in Update and OnGUI.
    /// </summary>
    public void StartGameNowEvent(int s)
    {
        gameTimer.StartTime();
        GameConstants.isGameStarted = true;
    }

    /// <summary>
    /// Called by the "Reload" event. It unblocks firing and refills the magazine to 30 rounds, or
    /// 10 for MK11.
    /// </summary>
    public void ReloadCompleteEvent(int r)
    {
        isReloading = false;
        bulletsPerMagazine = 30;
        if (GameConstants.SelectedWeaponName == WeaponSelectionScript.WeaponType.MK11.ToString())
	    {
            bulletsPerMagazine = 10;
	    }
    }

    /// <summary>
    /// Turns firing back on and raises the rig's audio by the same 0.5 pitch and 0.3 volume that a
    /// headshot lowers it by.
    /// </summary>
    public void SetFireEnable(bool e)
    {
        GameConstants.isFireEnabled = e;
        transform.parent.parent.audio.pitch += 0.5f;
        transform.parent.parent.audio.volume += 0.3f;

    }

    // pause menu
    public void PauseButton_OnClick(GameObject sender)
    {
        // Ignored when already paused or the game is over, so a second press does not pause again.
        // The slow-bullet sound is stopped, while the reload sound is only paused.
        if (!GameConstants.isGamePaused && !GameConstants.isGameOver)
        {
            PlayButtonSound();
            GameConstants.isGamePaused = true;
            ScoreAndTimePanel.SetActive(false);
            gamePauseDialog.SetActive(true);
            gameTimer.Pause();
            if (audio_slowBullet.isPlaying)
	        {
		        audio_slowBullet.Stop();
	        }

            if (audio_weaponReload.isPlaying)
	        {
                audio_weaponReload.Pause();
	        }
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Area");
            for (int i = 0; i < gos.Length; i++)
            {
                Area area = gos[i].GetComponent<Area>();
                area.Pause();
            }
            // The rig's audio on the grandparent object is paused along with every Area.
            transform.parent.parent.audio.Pause();
        }
    }

    /// <summary>
    /// Acts only if the game is paused. It undoes the pause steps: panel, dialog, timer, rig audio
    /// and every Area.
    /// </summary>
    public void ResumeGameButton_OnClick(GameObject sender)
    {
        if (GameConstants.isGamePaused)
        {
            PlayButtonSound();
            GameConstants.isGamePaused = false;
            ScoreAndTimePanel.SetActive(true);
            gamePauseDialog.SetActive(false);
            gameTimer.Resume();
            // A reload sound paused by the pause menu carries on with Play.
            if (isReloading)
	        {
                audio_weaponReload.Play();
	        }
            transform.parent.parent.audio.Play();
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Area");
            for (int i = 0; i < gos.Length; i++)
            {
                Area area = gos[i].GetComponent<Area>();
                area.Resume();
            }
        }
    }
    /// <summary>
    /// Shows the loading background and resets game state. It adds one to two PlayerPrefs counters
    /// on each return to the menu, logs an analytics event on Android, and loads scene index 0.
    /// </summary>
    public void HomeButton_OnClick(GameObject sender)
    {
        LoadingBackground.SetActive(true);
        GameConstants.Reset();
        PlayButtonSound();
        PlayerPrefs.SetInt("ad_flag", PlayerPrefs.GetInt("ad_flag", 0) + 1);
        PlayerPrefs.SetInt("rateus", PlayerPrefs.GetInt("rateus", 0) + 1);
        PlayerPrefs.Save();
        if (Application.platform == RuntimePlatform.Android)
        {
            FlurryAgent.Instance.logEvent("Maine Menu Button Click");
        }

        Application.LoadLevel(0);
    }

    /// <summary>
    /// Reloads the current scene index; GameConstants is reset first because its static values
    /// survive the scene load.
    /// </summary>
    public void RestartButton_OnClick(GameObject sender)
    {
        PlayButtonSound();
        LoadingBackground.SetActive(true);
        GameConstants.Reset();
        if (Application.platform == RuntimePlatform.Android)
        {
            FlurryAgent.Instance.logEvent("Replay Button Click ");
        }
        Application.LoadLevel(Application.loadedLevel);
    }
    /// <summary>
    /// Score rises by 30 times the weapon multiplier per call. The kill total is read from
    /// GameConstants, which the caller must have updated already; kills is only displayed.
    /// </summary>
    public void SetTotalKills(int kills)
    {
        // Example: with SelectedWeaponPoints 2, each call adds 60 points before both totals are
        // saved.
        GameConstants.totalPoints += 30 * GameConstants.SelectedWeaponPoints;

        PlayerPrefs.SetInt("totalKills", GameConstants.totalKills);
        PlayerPrefs.SetInt("points", GameConstants.totalPoints);
        PlayerPrefs.Save();

        text_kills.text = string.Empty + kills;
        text_points.text = string.Empty + GameConstants.totalPoints;
    }
    /// <summary>
    /// Only changes the displayed text; GameConstants.totalPoints is untouched.
    /// </summary>
    public void setPointsText(int p)
    {
        text_points.text = p + string.Empty;
    }

    /// <summary>
    /// Called when the player is hit. Every call flashes the damage overlay; bars are removed on a
    /// hit schedule set by healthHitOffset. Health 10 down to 2 hides bars 9 down to 1, so with the
    /// start values bars fall on hits 2, 8, ... 50. The removal step at hit 56 ends the game
    /// instead, and HealthBar1 stays visible.
    /// </summary>
    public void DoDamage()
    {
        damage.renderer.material.color = new Color(1f, 1f, 1, 1f);
        healthHitOffset--;
        if (healthHitOffset < 0)
        {
            healthHitOffset = 5;
            if (health - 1 > 0)
            {
                healthBars[health - 1].SetActive(false);
            }
            else
            {
                // The interstitial ad alternates: it is shown on one game over and skipped on the
                // next. The flag toggles on every platform, but the ad is only shown on Android
                // and iPhone.
                if (PlayerPrefs.GetInt("showChartboost", 0) == 0)
                {
                    if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        Chartboost.CBBinding.showInterstitial(string.Empty);
                    }
                    PlayerPrefs.SetInt("showChartboost", 1);

                }
                else if (PlayerPrefs.GetInt("showChartboost", 0) == 1)
                {
                    PlayerPrefs.SetInt("showChartboost", 0);
                }
                PlayerPrefs.Save();
                gameTimer.Pause();
                ScoreAndTimePanel.SetActive(false);
                gameOverDialog.SetActive(true);
                nextMissionButton.gameObject.SetActive(false);
                submitScoreButton.gameObject.SetActive(true);
                // isGameOver switches Update to the score count-up branch and blocks pause and
                // OnGUI.
                GameConstants.isGameOver = true;
                gameover_text_time.text = text_time.text;
                transform.animation.Stop();
                transform.parent.parent.audio.Stop();

                // The rig's audio switches to the looping gameplay track for the game-over dialog.
                AudioClip dialogSound = (AudioClip)Resources.Load("Sound/sound_gameplay", typeof(AudioClip));
                transform.parent.parent.audio.clip = dialogSound;
                transform.parent.parent.audio.loop = true;
                transform.parent.parent.audio.Play(4);
                // Making the root rigidbody non-kinematic hands the player's body over to physics.
                transform.root.GetComponent<Rigidbody>().isKinematic = false;

                transform.root.GetComponent<BoxCollider>().gameObject.SetActive(true);

            }
            health--;
        }
    }

    public void resetPosition()
    {
        // Called by iTween when the shake ends, so the rig returns to where it was in Start.
        transform.parent.parent.localPosition = previousPosition;
    }

    public void shakeHelicopter()
    {
        Debug.Log("shakeHelicopter");
        // Shakes the rig 1 unit on x and 0.4 on y in world space, then calls resetPosition on this
        // object.
        iTween.ShakePosition(transform.parent.parent.gameObject, iTween.Hash("x", 1f, "y", 0.4f, "islocal", false, "oncomplete", "resetPosition", "oncompletetarget", this.transform.gameObject));
    }

    /// <summary>
    /// Update has two branches. While the game runs it updates the clock, the damage fade, aiming
    /// and firing. After game over it counts the displayed kills and points up to their totals.
    /// </summary>
    void Update()
    {
        if (GameConstants.isGameStarted && !GameConstants.isGameOver && !GameConstants.isGamePaused)
        {
            // handle pause
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // Escape also maps to the Android back button.
                PauseButton_OnClick(null);
            }

            // The minute part is refreshed only on frames where elapsed seconds are a multiple of
            // 60. Example: at 125 s, minutes still holds the 2 set at 120 s and the text reads
            // "02:5", with seconds not zero-padded.
            int elapsedTime = gameTimer.GetElapsedTime();
            if (elapsedTime % 60 == 0)
            {
                minutes = elapsedTime / 60;
            }
            elapsedTime = elapsedTime % 60;
            if (minutes < 10)
            {
                text_time.text = "0" + minutes + ":" + elapsedTime;
            }
            else
            {
                text_time.text = string.Empty + minutes + ":" + elapsedTime;
            }
     
            damage.renderer.material.color = new Color(1, 1, 1, damage.renderer.material.color.a - 0.02f);
            if (GameConstants.isFireEnabled && !isReloading)
            { 
                // The shot ray passes through the screen centre, where the crosshair is drawn.
                ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                int fingerCount = Input.touchCount;

                #region multi touch
                // touch controls
                isFiring = false;
                // Touch phases go to the handlers: Began can toggle zoom or start a drag, and
                // Moved turns the camera.
                for (int i = 0; i < fingerCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.phase == TouchPhase.Began)
                    {
                        OnTouchDown(touch.position);
                    }

                    if (touch.phase == TouchPhase.Moved)
                    {
                        OnTouchMoved(touch.position);
                    }
                    else if (touch.phase == TouchPhase.Ended)
                    {
                        OnTouchUp(touch.position);
                    }
                }
                // Any finger resting inside the fire button keeps isFiring on, so holding the
                // button fires continuously.
                for (int i = 0; i < fingerCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    if (isInBounds(fireButtonRect, touch.position))
                    {
                        isFiring = true;
                    }
                }
                #endregion
                #region keyboard controll

                // Mouse and space key input off Android. Space calls OnTouchDown every frame it is
                // held, which keeps isFiring set.
                if (Application.platform != RuntimePlatform.Android)
                {
                    if (Input.GetMouseButtonDown(0) || Input.GetKey(KeyCode.Space))
                    {
                        // pointer down..
                        OnTouchDown(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        OnTouchMoved(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                    }
                    else
                    {
                        OnTouchUp(new Vector2(Input.mousePosition.x, Input.mousePosition.y));

                    }
                }
                #endregion

                // Fires only with ammo left and the fire rate elapsed; example: fireRate 0.15 and
                // a shot at 10.00 s allow the next one after 10.15 s.
                if (isFiring && totalBullets + bulletsPerMagazine > 0)
                {
                    if (Time.time > nextFire)
                    {
                        nextFire = Time.time + fireRate;
                        // A shot takes one round; the shot that empties the magazine starts the
                        // reload below instead of firing.
                        bulletsPerMagazine -= 1;
                        if (bulletsPerMagazine <= 0)
                        {
                            if (totalBullets + bulletsPerMagazine > 0)
                            {
                                isReloading = true;
                                // A reload forces the view back to 60, and the muzzle flash is
                                // stopped.
                                Camera.main.fieldOfView = 60;
                                animation.Play("Reload");
                                muzzleFlash.animation.Stop();
                                muzzleFlash.SetActive(false);
                                isFiring = false;
                                // The reload clip is named after the weapon plus "Reloading" and
                                // starts 0.15 s into the reload.
                                sound_reloadWeapon1 = (AudioClip)Resources.Load("Sound/" + GameConstants.SelectedWeaponName + "Reloading", typeof(AudioClip));
                                audio_weaponReload.Stop();
                                audio_weaponReload.clip = sound_reloadWeapon1;
                                audio_weaponReload.PlayDelayed(0.15f);
                            }
                        }
                        else
                        {
                            bulletSpeed = 130;
                            // "Single_Shot" is started only when no animation is playing, so it
                            // does not cut into the reload or the previous shot.
                            if (!animation.isPlaying)
                            {
                                animation.Play("Single_Shot");
                            }
                            sparkAnimator.particleEmitter.emit = true;

                            // The bullet is only a visual; hits are decided by the raycast below.
                            GameObject bullet = Instantiate(prefab_bullet, nosel.transform.position, nosel.transform.rotation) as GameObject;
                            bullet.AddComponent<Bullet>();

                            bullet.SetActive(true);
                            Bullet bulletComponent = bullet.GetComponent<Bullet>();

                            // The muzzle flash shows only when not zoomed, at field of view 60.
                            if (!muzzleFlash.animation.isPlaying && Camera.main.fieldOfView == 60)
                            {
                                if (!muzzleFlash.activeSelf)
                                {
                                    muzzleFlash.SetActive(true);
                                }
                                muzzleFlash.animation.Play();
                            }
                            DetonatorForce force;
                            if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
                            {
                                if (hit.collider != null)
                                {
                                    GameObject hitMarker = null;
                                    // if hit hard material then put bullet impact marker
                                    if (hit.collider.tag == "Dirt")
                                    {
                                        hitMarker = Instantiate(Resources.Load("Models/BulletImpacts/Resources/effects/impactDirt"), hit.point, Quaternion.Euler(hit.normal)) as GameObject;
                                    }
                                    else if (hit.collider.tag == "Steel" || hit.collider.tag == "Vehicle")
                                    {
                                        hitMarker = Instantiate(Resources.Load("Models/BulletImpacts/Resources/effects/impactMetal"), hit.point, Quaternion.Euler(transform.TransformDirection(transform.position))) as GameObject;
                                    }
                                    else if (hit.collider.tag == "Water")
                                    {
                                        hitMarker = Instantiate(Resources.Load("Models/BulletImpacts/Resources/effects/impactWater"), hit.point, Quaternion.Euler(hit.normal)) as GameObject;

                                    }
                                    else if (hit.collider.tag == "Brick")
                                    {
                                        hitMarker = Instantiate(Resources.Load("Models/BulletImpacts/Resources/effects/impactConcrete"), hit.point, Quaternion.Euler(hit.normal)) as GameObject;
                                    }
                                    if (hitMarker != null)
                                    {
                                        // The effect faces the nozzle and is destroyed 2 s later.
                                        hitMarker.transform.LookAt(nosel);
                                        hitMarker.particleSystem.Play();
                                        Destroy(hitMarker, 2);
                                    }
                                    Enemy enemy = null;
                                    // if hit anything of tag "Enemy" then check if the head was hit
                                    if (hit.collider.transform.root.tag == "Enemy")
                                    {
                                        enemy = hit.collider.transform.root.GetComponent<Enemy>();

                                        if (hit.collider.name.Contains("Head"))
                                        {
                                            // Only the first headshot on an enemy that is neither
                                            // hit nor locked starts the slow-motion bullet. Fire
                                            // is disabled, the bullet stops and follows the head
                                            // with its own camera, and the rig audio drops;
                                            // SetFireEnable restores both. The whoosh below plays
                                            // on every head hit.
                                            if (!enemy.isHit && !enemy.isHeadshotLocked)
                                            {
                                                GameConstants.isFireEnabled = false;
                                                enemy.isHeadshotLocked = true;
                                                bulletSpeed = 0;
                                                bulletComponent.setTargetObject(hit.collider.gameObject);
                                                bulletComponent.showCamera();
                                                transform.parent.parent.audio.pitch -= 0.5f;
                                                transform.parent.parent.audio.volume -= 0.3f;
                                            }
                                            audio_slowBullet.PlayOneShot(sound_slowBullet);
                                        }
                                        else
                                        {
                                            // A body hit removes the bullet at once and lowers
                                            // health only for an enemy not yet hit, adding a blood
                                            // effect.
                                            Destroy(bullet);
                                            if (!enemy.isHit)
                                            {
                                                enemy.decreaseHealth();
                                                hitMarker = Instantiate(Resources.Load("Models/BulletImpacts/Resources/effects/impactBlood"), hit.point, Quaternion.Euler(hit.normal)) as GameObject;
                                                hitMarker.transform.LookAt(nosel);
                                                hitMarker.particleSystem.Play();
                                                Destroy(hitMarker, 2);
                                            }
                                            audio.PlayOneShot(sound_fire);
                                        }
                                    }
                                    else if (hit.collider.tag == "Plane")
                                    {
                                        // DoDamage returning true means the target is destroyed
                                        // and gets an explosion. Detonators needs entries at
                                        // indexes 0, 2 and 3.
                                        JetF16 jet = hit.collider.GetComponent<JetF16>();
                                        if (jet.DoDamage())
                                        {
                                            GameObject explosion = Instantiate(Detonators[2], hit.point, hit.transform.rotation) as GameObject;
                                            force = explosion.GetComponent<DetonatorForce>();
                                            force.power = 10000f;
                                            force.radius = 15f;
                                            audio.PlayOneShot(sound_explosion1);
                                        }
                                        Destroy(bullet);
                                        audio.PlayOneShot(sound_fire);
                                    }
                                    else if (hit.collider.tag == "Barrel")
                                    {
                                        OilTank oilTank = hit.collider.GetComponent<OilTank>();
                                        if (oilTank.DoDamage())
                                        {
                                            GameObject explosion = Instantiate(Detonators[0], hit.point, hit.transform.rotation) as GameObject;
                                            force = explosion.GetComponent<DetonatorForce>();
                                            force.power = 1500f;
                                            force.radius = 15f;
                                            audio.PlayOneShot(sound_explosion1);
                                        }
                                        Destroy(bullet);
                                        audio.PlayOneShot(sound_fire);
                                    }
                                    else if (hit.collider.tag == "Vehicle")
                                    {
                                        Vehicle vehicle = hit.collider.GetComponent<Vehicle>();
                                        if (vehicle.DoDamage())
                                        {
                                            Destroy(bullet);
                                            GameObject explosion = Instantiate(Detonators[3], hit.point, hit.transform.rotation) as GameObject;
                                            force = explosion.GetComponent<DetonatorForce>();
                                            force.power = 10000f;
                                            force.radius = 30f;

                                            audio.PlayOneShot(sound_explosion1);
                                        }
                                        audio.PlayOneShot(sound_fire);
                                    }
                                    else
                                    {
                                        // play woosh noise
                                        audio.PlayOneShot(sound_fire);
                                        Destroy(bullet, 2f);
                                    }
                                }
                                // A destroyed bullet still exists until the end of the frame, so
                                // it is aimed and given velocity toward the hit point here.
                                SetWeaponPosition(bullet, hit.point, bulletSpeed);
                            }
                            else
                            {
                                // play woosh noise
                                audio.PlayOneShot(sound_fire);
                                // On a miss the nozzle aims 40 units along the ray.
                                SetWeaponPosition(bullet, ray.GetPoint(40), bulletSpeed);
                                Destroy(bullet);
                            }
                        }
                    }
                }
                else
                {
                    // Sparks stop when the fire conditions fail; a frame where the rate limit
                    // blocks the shot leaves them on.
                    sparkAnimator.particleEmitter.emit = false;
                }
            }
        }
        else if (GameConstants.isGameOver)
        {
            // Kills rise by one per frame until they match the total.
            if (killCount < GameConstants.totalKills)
            {
                killCount++;
                gameover_text_kills.text = killCount + string.Empty;
            }

            // A click jumps straight to the total. Otherwise the step is 10 when the total is at
            // most 100 and 15 above that. Example: total 250 reaches 255 on the 17th frame, and
            // the next frame shows 250.
            if (pointsCount < GameConstants.totalPoints)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    pointsCount = GameConstants.totalPoints;
                }
                else
                {
                    if (GameConstants.totalPoints <= 100)
                    {
                        pointsCount += 10;
                    }
                    else if (GameConstants.totalPoints > 100)
                    {
                        pointsCount += 15;
                    }
                    else if (GameConstants.totalPoints > 200)
                    {
                        pointsCount += 30;
                    }
                    else if (GameConstants.totalPoints > 300)
                    {
                        pointsCount += 40;
                    }
                    else if (GameConstants.totalPoints > 1000)
                    {
                        pointsCount += 60;
                    }
                    else if (GameConstants.totalPoints > 2000)
                    {
                        pointsCount += 300;
                    }
                }
                // The counting sound plays on each frame the points are still counting up.
                audio.PlayOneShot(sound_scoreCounter);

                gameover_text_points.text = pointsCount + string.Empty;
            }
            else
            {
                gameover_text_points.text = GameConstants.totalPoints + string.Empty;
            }
        }
    }
    #region input handlers

    /// <summary>
    /// A touch inside the zoom rect toggles between field of view 20 and 60. The fire rect, or a
    /// held space key, starts firing if ammo is left. A touch outside both rects records the start
    /// of a drag.
    /// </summary>
    void OnTouchDown(Vector2 touch)
    {
        if (isInBounds(zoomButtonRect, touch))
        {
            isZoom = !isZoom;
            if (isZoom)
            {
                Camera.main.fieldOfView = 20;
            }
            else
            {
                Camera.main.fieldOfView = 60;
            }
        }

        if (isInBounds(fireButtonRect, touch) || Input.GetKey(KeyCode.Space))
        {
            if (totalBullets + bulletsPerMagazine > 0)
            {
                isFiring = true;
            }
        }
        else if (!isInBounds(fireButtonRect,touch) && !isInBounds(zoomButtonRect,touch))
        {
            sx = touch.x;
            sy = touch.y;
        }
    }

    /// <summary>
    /// First sets the crosshair: the alternate one when the centre ray, built in Update this frame,
    /// rests on a live enemy. Then turns the rig by the drag since the last position.
    /// </summary>
    void OnTouchMoved(Vector2 touch)
    {
        selectedCrosshair = crosshair;
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
        {
            if (hit.collider != null && hit.collider.transform.root.tag == "Enemy")
            {
                Enemy enemy = hit.collider.transform.root.GetComponent<Enemy>();
                if (enemy && !enemy.isHit)
                {
                    selectedCrosshair = crosshair2;
                    
                }
            }
        }

        if (!isInBounds(fireButtonRect, touch) && !isInBounds(zoomButtonRect,touch))
        {
            // sx and sy become the delta from the previous position before being reset to the
            // current one below.
            sx = touch.x - sx;
            sy = touch.y - sy;

            maxOffsetX += sx;
            maxOffsetY += sy;

            // Unzoomed, 5 pixels give one degree, zoomed 10; example: a 50 px drag right unzoomed
            // adds 10 degrees of yaw. At exactly 30 degrees of view the rotation keeps its
            // previous values.
            if (Camera.main.fieldOfView > 30) {
                rotationX = transform.parent.parent.localEulerAngles.y + (sx / 5);
                rotationY += (sy / 5);
            }
            else if (Camera.main.fieldOfView < 30)
            {
                rotationX = transform.parent.parent.localEulerAngles.y + (sx / 10);
                rotationY += (sy / 10);
            }
            
            // Pitch stays within -80 to 70 degrees and is applied negated on x, so dragging up
            // tilts the view up.
            rotationY = Mathf.Clamp(rotationY, -80f, 70f);

            transform.parent.parent.localEulerAngles = new Vector3(-rotationY, rotationX, 0);

            if (maxOffsetX < -190) {
                maxOffsetX = -190;
            } else if (maxOffsetX > 370) {
                maxOffsetX = 370;
            }

            if (maxOffsetY > 110)
            {
                maxOffsetY = 110;
            }
            else if (maxOffsetY < -330)
            {
                maxOffsetY = -330;
            }

            sx = touch.x;
            sy = touch.y;
        } else if (isInBounds(fireButtonRect,touch)) {
            isFiring = true;
        }
    }

    void OnTouchUp(Vector2 touch)
    {
    }

    #endregion

    /// <summary>
    /// Aims the nozzle at hitPoint and sends the bullet along the nozzle's forward axis at
    /// bulletSpeed; the bullet itself faces the last raycast hit point.
    /// </summary>
    void SetWeaponPosition(GameObject bullet, Vector3 hitPoint, float bulletSpeed)
    {
        nosel.LookAt(hitPoint);
        if (bullet != null)
        {
            bullet.transform.LookAt(hit.point);
            bullet.rigidbody.velocity = nosel.TransformDirection(new Vector3(0, 0, bulletSpeed));
        }
    }

    void OnGUI()
    {
        // The crosshair and buttons are drawn only while play is running and fire is enabled, so
        // they vanish during the headshot camera and behind the loading screen.
        if (!LoadingBackground.activeSelf && !GameConstants.isGamePaused && !GameConstants.isGameOver && GameConstants.isFireEnabled && GameConstants.isGameStarted)
        {

            GUI.DrawTexture(crossHairRect, selectedCrosshair);
            GUI.DrawTexture(fireButtonRect, fireButton);
            GUI.DrawTexture(zoomButtonRect, zoomButton);

        }
    }

    bool isInBounds(Rect rect, Vector2 position)
    {
        // Touch and mouse y start at the bottom, GUI rects at the top; with Screen.height 720, a
        // touch at y 100 is tested at y 620.
        Vector2 point = new Vector2(position.x, Screen.height - position.y);
        return rect.Contains(point);
    }

    GameTimer CreateTimer(int delay_)
    {
        // prefab_timer was set in Start to the scene's "Timer" object, so this clones it.
        GameObject timer = (GameObject)Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
        // The timer prefab must carry a component named "GameTimer".
        GameTimer tmr = (GameTimer)timer.GetComponent("GameTimer");
        tmr.SetTimeDuration(delay_);
        return tmr;
    }

    private void PlayButtonSound()
    {
        // Uses this object's AudioSource for the click, not the two sources added in Start.
        audio.PlayOneShot(sound_buttonClick);
    }

    void OnApplicationQuit()
    {
        // Ends the analytics session when the app quits.
        FlurryAgent.Instance.onEndSession();
    }

    void OnDestroy()
    {
        // Removes the static subscription made in Start.
        GooglePlayCenterWrapper.onSignInSucceededEvent -= onSignInSucceededEventListener;
    }
}
