/*
 * Runs the main menu. Start hooks DialogButton click events to handlers, hides the weapon panel
 * and the locked-mission dialog, and marks each mission button locked or unlocked from PlayerPrefs
 * keys of the form "l{level}m{mission}". Start also uses PlayerPrefs flags to choose whether to
 * show an ad or the rating dialog. Level buttons switch the expanded level and its brief and
 * update index. Mission buttons record the choice in GameConstants or open the locked dialog. The
 * start button saves "Level"+index and loads the weapon selection scene. On Android, Escape in
 * Update closes dialogs, goes back, or opens the native exit dialog.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class MainMenuScript : MonoBehaviour {
	
	public GameObject LoadingBg;
	private AudioClip sound_mainMenu;
	private AudioClip sound_buttonClick;
	private AudioSource audio_button;

	private GameObject ratingDialog;
	private DialogButton button_likeit;
	private DialogButton button_notnow;
	private DialogButton button_bug;

	/// <summary>
	/// Set only on Android, in Start. Update calls ShowExitDialog on exitClassObject under the same
	/// platform check.
	/// </summary>
	AndroidJavaClass exitClass;
	AndroidJavaObject exitClassObject;
	
	private GameObject WeaponSelectionGUI;
	private GameObject MenuSelectionGUI;
	private GameObject lockedMissionDialog;
	
	/// <summary>
	/// Each level entry needs three children. Child 0 is the header shown while unselected, child 1
	/// the header shown while selected, and child 2 the container of mission buttons. Array
	/// position i is level i+1 in the unlock keys.
	/// </summary>
	public  GameObject[] levelArray;
	public  GameObject[] briefArray;
	private GameObject selectedLevel;
	private GameObject selectedMission;

	[DllImport("__Internal", EntryPoint = "sendMail")]
	private static extern void sendMail(string subject);

	/// <summary>
	/// The selected level number, starting at 1, taken from a header's Tagging. It picks
	/// briefArray[index-1] and the level part of the unlock keys.
	/// </summary>
	private int index = 1;
	private int missionIndex = 1;

	void  OnApplicationQuit()
	{
		Debug.Log ("   *****   Unity3D :     OnApplicationQuit()    called");
		FlurryAgent.Instance.onEndSession ();
	}
	
	/// <summary>
	/// The wrapper's event is static, so without this the destroyed menu would stay subscribed
	/// after a scene change.
	/// </summary>
	void OnDestroy()
	{
		GooglePlayCenterWrapper.onSignInSucceededEvent -= onSignInSucceededEventListener;
	}
		
	void Start () 
	{
        // Mission 1 of levels 1 to 3 is marked unlocked on every start, before the loop below
        // reads these keys.
        PlayerPrefs.SetInt("l1m1", 1);        
        PlayerPrefs.SetInt("l2m1", 1);        
        PlayerPrefs.SetInt("l3m1", 1);
        PlayerPrefs.SetString("selectedLevel", "Level1");
		GameObject.Find("PlayButton").GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(playButton_OnClickListener);
		GameObject.Find("GameStartButton").GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(GameStartButton_OnClickListener);
		GameObject.Find("MoreButton").GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(moreButton_OnClickListener);
		GameObject.Find("StatsButton").GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(statsButton_OnClickListener);
		GameObject.Find("BackButton").GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(backButton_OnClickListener);
		GameObject.Find("AchievementButton").GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(AchievementButton_OnClickListener);		
		GameObject.Find("RateUsButton").GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(RateusButton_OnClickListener);
		
		GooglePlayCenterWrapper.onSignInSucceededEvent += onSignInSucceededEventListener;	
		
		// GameObject.Find skips inactive objects, so each panel and dialog is found and stored in
		// a field before it is hidden. The field is then the only way to reach it again.
		WeaponSelectionGUI = GameObject.Find("WeaponSelectionGUI");
		WeaponSelectionGUI.SetActive(false);
		
		MenuSelectionGUI =  GameObject.Find("MenuSelectionGUI");
		MenuSelectionGUI.SetActive(true);
		lockedMissionDialog =  GameObject.Find("LockedMissionDialog");
		GameObject.Find("lockedMissionOkButton").GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(lockedMissionOkButton_OnClickListener);
		lockedMissionDialog.SetActive(false);

		for (int i=0; i< levelArray.Length; i++)
		{
			(levelArray[i].transform.GetChild(0)).GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(levelSelectionButton_OnClickListener);
			(levelArray[i].transform.GetChild(1)).GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(levelSelectionButton_OnClickListener);
			
			GameObject missionBg = (levelArray[i].transform.GetChild(2)).gameObject;
			
			// Mission child j-1 is unlocked when key "l{i+1}m{j}" is 1; for example, the third
			// button of levelArray[1] reads "l2m3". Locked buttons get the LockedMission tag and
			// are disabled. Every button still gets the click handler, which checks the key again.
			for (int j=1; j<= missionBg.transform.childCount; j++)
			{
				GameObject missionButton = (missionBg.transform.GetChild(j-1)).gameObject;

				if (PlayerPrefs.GetInt("l"+ (i+1) +"m"+ j , 0) == 1)
				{
					missionButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Images/MissionSelection/level" + (i + 1) + "unlock", typeof(Sprite));
				}
				else
				{				
					missionButton.tag = "LockedMission";
					missionButton.GetComponent<DialogButton>().SetDisable(true);
				}
				missionButton.GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(missionSelectionButton_OnClickListener);
			}
		}

		// Starts with level 1 expanded and its first mission selected, which matches index 1.
		selectedMission = (levelArray[0].transform.GetChild(2).GetChild(0)).gameObject;
		(levelArray[0].transform.GetChild(0)).gameObject.SetActive(false);
		(levelArray[0].transform.GetChild(1)).gameObject.SetActive(true);
		selectedLevel = levelArray[0];
		
		
		
		sound_buttonClick = (AudioClip) Resources.Load("Sound/Button Click2", typeof(AudioClip));
		
		audio_button = gameObject.AddComponent<AudioSource>();
		audio_button.clip= sound_buttonClick;
		audio_button.playOnAwake = false;
		audio_button.Stop();
		audio_button.loop = false;
		audio_button.volume = 1.0f;
		audio_button.rolloffMode = AudioRolloffMode.Linear;
		
		AdNetworkID_Android.LoadAdNetworks();
		
		
		
		// ad_flag moves through states: 2 shows an interstitial and becomes 3, and 4 loads an
		// alert ad and becomes 0. The flag advances on any platform, but ads run only on Android
		// and iPhone. Other values are left alone.
		if (PlayerPrefs.GetInt("ad_flag") == 2)
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				HZInterstitialAd.show(string.Empty);
			}
			PlayerPrefs.SetInt("ad_flag", 3);
			Debug.Log("showing Heyzap ");
		}
		else if (PlayerPrefs.GetInt("ad_flag") == 4)
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				LeadBoltAds.LoadAlert();
			}
			PlayerPrefs.SetInt("ad_flag", 0);
			Debug.Log("showing Leadbolt ");
		}
		
		
		//flags for rating dialog
		ratingDialog = GameObject.Find("RatingDialog").gameObject;
		ratingDialog.SetActive(false);
		// A "rateus" value of 1 shows the rating dialog and disables the main buttons until a
		// dialog button is pressed. The value -1, written by the like-it button, keeps the dialog
		// hidden.
		if (PlayerPrefs.GetInt("rateus",0) == 1 && PlayerPrefs.GetInt("rateus",0) != -1)
		{
			ratingDialog.SetActive(true);		
			
			GameObject.Find("button_likeit").GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(likeItButton_OnClickListener);
			GameObject.Find("button_notnow").GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(notNowButton_OnClickListener);
			GameObject.Find("button_bug").GetComponent<DialogButton>().TouchDown_Click_Event += new System.Action<GameObject>(bugButton_OnClickListener);
			EnableButtons(false);
		}
		// A value of 2 is cleared to 0 without showing the dialog.
		if (PlayerPrefs.GetInt("rateus",0) == 2)
		{
			PlayerPrefs.SetInt("rateus", 0);
		}
		PlayerPrefs.Save();

		// The Java singleton builds the exit dialog once here; Update only shows it.
		if (Application.platform == RuntimePlatform.Android)
		{
			exitClass = new AndroidJavaClass("com.unity.exitdialog.MainActivity");
			exitClassObject = exitClass.CallStatic<AndroidJavaObject>("instance");
			exitClassObject.Call("CreateExitDialog");
		}
	}
	
	/// <summary>
	/// If not signed in, this starts sign-in. The success listener then opens the kill leaderboard,
	/// not achievements.
	/// </summary>
	void AchievementButton_OnClickListener(GameObject sender) 
	{
		PlayButtonSound();
		if (GooglePlayCenterWrapper.isSignedIn()) 
		{
			GooglePlayCenterWrapper.showAcievements();
			Debug.Log(" Unity *** showLeaderboard   ");
		} 
		else 
		{
			GooglePlayCenterWrapper.beginSignIn();
			Debug.Log("Unity ***  Signing In ");
		}
	}
	
	/// <summary>
	/// sender is header child 0 or 1, so its parent is the level entry. The old level is collapsed
	/// and its brief hidden before the new level is expanded, so choosing the current level again
	/// leaves it expanded. A new header with Tagging 2 gives index 2 and shows briefArray[1].
	/// </summary>
	void  levelSelectionButton_OnClickListener(GameObject sender)
	{
		PlayButtonSound();
		
		(selectedLevel.transform.GetChild(0)).gameObject.SetActive(true);
		(selectedLevel.transform.GetChild(1)).gameObject.SetActive(false);
		(selectedLevel.transform.GetChild(2)).gameObject.SetActive(false);
		
		briefArray[index-1].SetActive(false);		
		
		(sender.transform.parent.GetChild(0)).gameObject.SetActive(false);
		(sender.transform.parent.GetChild(1)).gameObject.SetActive(true);
		(sender.transform.parent.GetChild(2)).gameObject.SetActive(true);
		
		selectedLevel = sender.transform.parent.gameObject;
		
		index = selectedLevel.transform.GetChild(0).GetComponent<DialogButton>().Tagging;
		briefArray[index-1].SetActive(true);
	}
	
	void  missionSelectionButton_OnClickListener(GameObject sender)
	{
		PlayButtonSound();
		int missionid = sender.GetComponent<DialogButton>().Tagging;
		// The key joins the selected level with the button's Tagging: index 2 with Tagging 3 reads
		// "l2m3". An unlocked mission is written to GameConstants and becomes the highlighted
		// selection. A locked one opens the dialog and deactivates each active object tagged
		// "Button".
		if (PlayerPrefs.GetInt("l" + index + "m" + missionid ) == 1)
		{
			GameConstants.missionNo = missionid;
			GameConstants.levelNo = index;
			
			selectedMission.GetComponent<DialogButton>().Normal();
			sender.GetComponent<DialogButton>().Selected();
			selectedMission = sender;
		}
		else
		{
			sender.GetComponent<DialogButton>().Normal();
			lockedMissionDialog.SetActive(true);
			
			// Locked mission buttons carry the LockedMission tag, so they are not in this set.
			GameObject[] buttonsArray = GameObject.FindGameObjectsWithTag("Button");
			int length = buttonsArray.Length;
			for (int i=0; i<length; i++)
			{
				(buttonsArray[i]).gameObject.GetComponent<DialogButton>().SetActive(false);
			}
		}
	}
	
	
	/// <summary>
	/// sender is unused, so Update can pass null.
	/// </summary>
	public void  lockedMissionOkButton_OnClickListener(GameObject sender)
	{
		PlayButtonSound();
		GameObject[] buttonsArray = GameObject.FindGameObjectsWithTag("Button");
		int length = buttonsArray.Length;
		
		
		lockedMissionDialog.SetActive(false);
		
		for (int i=0; i<length; i++)
		{
			(buttonsArray[i]).gameObject.GetComponent<DialogButton>().SetActive(true);
		}
	}
	
	
	/// <summary>
	/// Setting -1 stops Start from showing the rating dialog again, since the dialog needs a value
	/// of 1.
	/// </summary>
	public  void  likeItButton_OnClickListener(GameObject sender)
	{
		PlayButtonSound();
		PlayerPrefs.SetInt("rateus", -1);
		PlayerPrefs.Save();
		ratingDialog.SetActive(false);
		Application.OpenURL("market://details?id=" + AdNetworkID_Android.PACKAGE_NAME);
		EnableButtons(true);
		FlurryAgent.Instance.logEvent("Like It Button Click");
	}
	
	public void  RateusButton_OnClickListener(GameObject sender)
	{
		PlayButtonSound();
		Application.OpenURL("market://details?id=" + AdNetworkID_Android.PACKAGE_NAME);
		Debug.Log("market://details?id=" + AdNetworkID_Android.PACKAGE_NAME);
	}
	
	public void statsButton_OnClickListener(GameObject obj) 
	{
		PlayButtonSound();
		if (GooglePlayCenterWrapper.isSignedIn()) 
		{
			GooglePlayCenterWrapper.showLeaderboard(GooglePlayCenterWrapper.leaderboard_kill_board);
			Debug.Log(" Unity *** showLeaderboard   ");
		} 
		else 
		{
			GooglePlayCenterWrapper.beginSignIn();
			Debug.Log("Unity ***  Signing In ");
		}
	}
	
	public void  onSignInSucceededEventListener()
	{
		PlayButtonSound();
		GooglePlayCenterWrapper.showLeaderboard (GooglePlayCenterWrapper.leaderboard_kill_board);
	}

	/// <summary>
	/// "rateus" is left unchanged, so a value of 1 shows the dialog again on the next Start.
	/// </summary>
	public void  notNowButton_OnClickListener(GameObject sender)
	{
		PlayButtonSound();
		ratingDialog.SetActive(false);
		EnableButtons(true);
		PlayerPrefs.Save();
		FlurryAgent.Instance.logEvent("Not Now Button Click");
	}

	public void  bugButton_OnClickListener(GameObject sender)
	{
		PlayButtonSound();
		ratingDialog.SetActive(false);
		EnableButtons(true);
		SendFeedbackMail();
		PlayerPrefs.Save();
		FlurryAgent.Instance.logEvent("Bug Button Click ");
	}
	
	/// <summary>
	/// Looks the buttons up by name on each call, so they must be active objects for Find to return
	/// them.
	/// </summary>
	public  void  EnableButtons( bool val )
	{
		GameObject.Find("PlayButton").GetComponent<DialogButton>().SetActive(val);
		GameObject.Find("MoreButton").GetComponent<DialogButton>().SetActive(val);
		GameObject.Find("StoreButton").GetComponent<DialogButton>().SetActive(val);
	}
	
	void  Update () 
	{
	    // On the main panel, Escape treats an open rating dialog as "not now"; otherwise it opens
	    // the exit dialog, plus an ad when online. Off the main panel, Escape closes the
	    // locked-mission dialog if it is open, or else returns from the weapon panel to the main
	    // panel.
	    if (Input.GetKeyUp(KeyCode.Escape) && (Application.platform == RuntimePlatform.Android))
	    {
		      if (MenuSelectionGUI.activeSelf)
		      {
				  if (ratingDialog != null)
				  {
				      if (ratingDialog.activeSelf ==true)
				      {
				            notNowButton_OnClickListener(ratingDialog);
				      }
				      else
				      {
						if(Utils.isInternetConnected()){
							
				 		      exitClassObject.Call("ShowExitDialog");
							
							StartApp.StartAppWrapper.showAd(false);
							}
						else{
				 		      exitClassObject.Call("ShowExitDialog");
						}
				      }
				   }
				   else
				   {
					if(Utils.isInternetConnected()){
						Debug.Log ("MainMenu   4");
		  			      exitClassObject.Call("ShowExitDialog");
							
							StartApp.StartAppWrapper.showAd(false);
					}
					else{
						Debug.Log ("MainMenu   5");
						      exitClassObject.Call("ShowExitDialog");
					}
				   }
		      }
		      else if (lockedMissionDialog.activeSelf)
		      {
		      		lockedMissionDialog.SetActive(false);
		      		lockedMissionOkButton_OnClickListener(null);
		      }
		      else
		      {
		      		backButton_OnClickListener(null);
		      }
		}
	}
	
	private void  playButton_OnClickListener(GameObject obj)
	{
	    MenuSelectionGUI.SetActive(false);
	    WeaponSelectionGUI.SetActive(true);
		PlayButtonSound();
	}
	
	private void GameStartButton_OnClickListener( GameObject sender )
	{
		PlayButtonSound();
		// Saves the level as "Level"+index, so index 3 gives "Level3". Mission and level numbers
		// travel in GameConstants statics, which survive the scene load.
		PlayerPrefs.SetString("selectedLevel", "Level"+index);
		PlayerPrefs.Save();
		Application.LoadLevel("WeaponSelectionScene");
	}
	
	private void  storeButton_OnClickListener(GameObject sender)
	{
		PlayButtonSound();
	}
	
	private void  backButton_OnClickListener(GameObject sender)
	{
	    WeaponSelectionGUI.SetActive(false);
	    MenuSelectionGUI.SetActive(true);
		PlayButtonSound();
	}
	
	private void  moreButton_OnClickListener(GameObject obj)
	{
		PlayButtonSound();
		Application.OpenURL(AdNetworkID_Android.MORE_APPS_URL);
		FlurryAgent.Instance.logEvent("More Button Clicked ");
	}
	
	private void  feedbackButton_OnClickListener(GameObject obj)
	{
		PlayButtonSound();
		SendFeedbackMail();
		FlurryAgent.Instance.logEvent("Feedback Button Clicked");
	}
	
	/// <summary>
	/// Asks an Android Java singleton to compose the mail from four AdNetworkID_Android constants.
	/// </summary>
	public  void  SendFeedbackMail()
	{
		AndroidJavaClass emailCompose =   new AndroidJavaClass("com.fenrevel.emailcompose.EmailActivity");
		AndroidJavaObject emailComposeObject;
		emailComposeObject = emailCompose.CallStatic<AndroidJavaObject>("instance");
		emailComposeObject.Call("sendEmail", AdNetworkID_Android.EMAIL_SUBJECT, AdNetworkID_Android.PACKAGE_NAME, AdNetworkID_Android.EMAIL_VERSION, AdNetworkID_Android.FEEDBACK_ID);
	}
	
	private void  PlayButtonSound()
	{
		// PlayOneShot lets quick repeated clicks overlap instead of restarting one clip.
		audio_button.PlayOneShot(sound_buttonClick);
	}
}
