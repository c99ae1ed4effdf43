/*
 * Runs the main menu scene as an immediate-mode GUI. OnGUI switches among a level list, a settings
 * panel, a Google Play Games multiplayer panel and a local achievements panel, using the flags
 * settings, gametypeMultiplayer, displayAchievements and showLevels. Start restores the player's
 * choices from PlayerPrefs, or picks defaults on first run. loadlevel and the quick-game,
 * invitation and inbox buttons write the same keys back before they leave the menu or request a
 * room. The multiplayer paths turn the chosen Level into a numeric game variant, hand it to
 * levelManager and ask the Play Games real-time API for a room, with progress read from one shared
 * MultiplayerListener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

public class Menu : MonoBehaviour {
	public GUITexture controlTexture;
	public Texture2D icon;
	GUIStyle smallFont;
	GUIStyle largeFont;
	public TextAsset savedata;
	public bool night;
	private bool lowres;
	private bool simpleGraphics;
	public bool mousecontrol;
	public bool settings;
	private bool landscape=true;
	private bool showLoading;
	private string playername;
	public therealColorPicker picker;
	private List<int> levelsCleared;
	private GUIStyle subtitlesstyle;
	/// <summary>
	/// Button sizes are fractions of the screen: most buttons are 4*Screen.width*boxwidthscale/4
	/// wide and Screen.height*boxheightscale/2 tall, so on a 1920x1080 screen a button is 345.6 by
	/// 81 pixels.
	/// </summary>
	private float boxwidthscale=0.18f;
	private float boxheightscale=0.15f;
	private GUIStyle stajl =new GUIStyle();
	private GUIStyle pixelStyle;
	/// <summary>
	/// Positions use a grid of fifths of the width and twelfths of the height: column k starts near
	/// k*Screen.width/widthscale and row k near k*Screen.height/heightscale, each shifted left and
	/// up by a small fraction of the screen. On a 1080-pixel-high screen, row 4 is at 360 minus
	/// 33.75, which is 326.25.
	/// </summary>
	private float widthscale =5f;
	private float heightscale=12f;
	private GUIStyle trajlstajl =new GUIStyle();
	private bool displayAchievements;
	/// <summary>
	/// These are only the values before Start runs. Start replaces them from PlayerPrefs, or with
	/// 100 and 120 on first run. The settings sliders then keep winPercentage in 33–100 and winTime
	/// in 60–1500 seconds.
	/// </summary>
	public float winPercentage=50;
	public float winTime=60;
	/// <summary>
	/// Slider value from 0 to 6, kept as a float and saved as-is; the settings label shows one more
	/// than its truncated value.
	/// </summary>
	private float enemies;
	/// <summary>
	/// Update copies this into menuCylinder's active state every frame. OnGUI clears it while a
	/// side panel is open and sets it again whenever neither settings nor multiplayer is open.
	/// </summary>
	private bool showLevels=true;
	private bool pie;
	private string strPie;
	private string strLeaderboard;
	private string strMultiplayer;
	private string strMousecontrol;
	private string strAchievements;
	private bool gametypeMultiplayer;
	private bool leaderboard;
	public Texture2D txtmultiplayer;
	public Texture2D txtleaderboard;
	public Texture2D txtachievements;
	public GameObject menuCylinder;
	private string resolution;
	/// <summary>
	/// Set in Start when no saved winPercentage of at least 1 exists. The slider never goes below
	/// 33, so any saved settings clear it.
	/// </summary>
	private bool firstTime;
	private bool hideeverything;
	/// <summary>
	/// Lines that showSubtitles shows one at a time in strMessage; each achievement button clears
	/// and refills it.
	/// </summary>
	private List<string> subtitles=new List<string>();
	private string strgraphics;
	/// <summary>
	/// While true, OnGUI rewrites strBuyMessage with the room progress on every pass and draws a
	/// Cancel button.
	/// </summary>
	private bool mWaitingForRoom = false;
	private string mStatusText;
	/// <summary>
	/// A single listener created in Start is passed to every room call, so its m_roomProgress
	/// belongs to whichever room request is current.
	/// </summary>
	private MultiplayerListener mListener = null;
	string strMessage=string.Empty;
	public bool noTrial = true;
	/// <summary>
	/// These count opponents, not players: selectedOpponents cycles 1, 2, 3 and its button shows
	/// one more. MaxOpponents is the upper bound of every room request.
	/// </summary>
	const int MinOpponents = 1, MaxOpponents = 3;
	/// <summary>
	/// Level code sent with room requests and to levelManager. Its numbering differs from the Level
	/// enum's; for example, Chicago is enum value 4 but variant 18.
	/// </summary>
	int GameVariant;
	bool mWaitingForAuth = true;
	int selectedOpponents = 1;
	int opponents = 1;
	private bool binvitation;
	public Texture2D txColorDisplay;
	private string strLogin;
	string strBuyMessage = string.Empty;
	private bool quickgame;
	private bool bAllow;
	private string strAllow;
	/// <summary>
	/// True when this player joins another player's room; the progress text then leaves out the
	/// level name.
	/// </summary>
	private bool binvited;
	public Material nightEarth;
	public Material dayEarth;
	private GameObject avatar;
	private GameObject publicEnemy;
	private Color currenColor;
	/// <summary>
	/// Multiplayer level choice. Start restores it from the saved variant number, and the level
	/// button in the multiplayer panel advances it.
	/// </summary>
	private Level SelectedLevel;
	private vehicle selectedVehicle;
	/// <summary>
	/// Latches a tap on the colour swatch so that one press toggles settings only once. OnGUI runs
	/// several times per frame, and Input.GetMouseButtonDown stays true for that whole frame. The
	/// latch is released on mouse-up.
	/// </summary>
	private bool btndown;
	/// <summary>
	/// Vehicles are saved by name, not number: every save path stores selectedVehicle.ToString()
	/// under "vehicle", and Start matches those exact strings. Renaming a member therefore drops a
	/// saved choice back to Balloon.
	/// </summary>
	private enum vehicle{
		Balloon=0,
		Bird=1, 
		Drone=2, 
		Helicopter=3,
		Jetman=4, 
		Global_Hawk=5, 
		Spider=6

	}
	/// <summary>
	/// The enum values only order the members. The numbers exchanged with levelManager and the room
	/// API come from the GameVariant tables, and the level button walks its own fixed cycle.
	/// Level.ToString() also appears as button text and in the loading message.
	/// </summary>
	private enum Level{
		Angkor_Wat = 0, 
		Ayutthaya = 1, 
		Baltic_sea = 2, 
		Berlin = 3, 
		Chicago = 4,
		Chichen_Itza = 5, 
		Constantinople = 6, 
		Hong_Kong = 7,
		Las_Vegas = 8, 
		London = 9, 
		Macchio_Picchu = 10, 
		New_York = 11, 
		Rapa_Nui = 12,
		Paris = 13,
		Planet_Earth = 14, 
		Rio = 15, 
		Rome = 16, 
		Shanghai = 17,
		Saint_Petersburg=18,
		Stockholm = 19, 
		Tenochtitlán = 20,
		Thera = 21,
		
	}
	/// <summary>
	/// Holds an invitation that did not ask for auto-accept; each such arrival overwrites the
	/// previous one.
	/// </summary>
	private GooglePlayGames.BasicApi.Multiplayer.Invitation mIncomingInvitation = null;
	private GameObject colPicker;

	/// <summary>
	/// Puts OnGUI into its waiting state as an invited player, so the progress text shows only the
	/// percentage.
	/// </summary>
	private void ShowWaitScreen() {
		binvited=true;
		mWaitingForRoom=true;
	}


	// Use this for initialization
	void Start () {
		// Finds the colour-picker object and the placeholder preview model by tag. displayAvatar
		// later replaces publicEnemy with an instance of the chosen vehicle, reading the
		// placeholder's position and rotation.
		colPicker = GameObject.FindGameObjectWithTag ("colorPic");
		publicEnemy= GameObject.FindGameObjectWithTag ("babu");
		// Activating the Play Games platform makes it Social.Active, which the casts to
		// PlayGamesPlatform in the room methods depend on.
		PlayGamesPlatform.Activate (); 
		showLevels = true;
		// These three rects are sized once, from the screen size at start, and do not follow later
		// resolution changes.
		labelRect = new Rect
			(4*Screen.width/widthscale-Screen.height*0.2f, 7*Screen.height/heightscale-Screen.height*0.125f/4, Screen.width * boxwidthscale, Screen.height * boxheightscale/2);
		acceptButtonRect = new Rect
			(5*Screen.width/widthscale-Screen.height*0.2f, 8*Screen.height/heightscale-Screen.height*0.125f/4, Screen.width * boxwidthscale, Screen.height * boxheightscale/2);
		declineButtonRect = new Rect
			(4*Screen.width/widthscale-Screen.height*0.2f, 8*Screen.height/heightscale-Screen.height*0.125f/4, Screen.width * boxwidthscale, Screen.height * boxheightscale/2);
		selectedVehicle=Menu.vehicle.Balloon;
		SelectedLevel=Menu.Level.London;
		PlayGamesPlatform.DebugLogEnabled = true;
		mListener = new MultiplayerListener();
		showLoading = false;
		strMessage=string.Empty;
		subtitles.Clear ();
		Font fnt=Resources.Load("font") as Font;
		// A 1x1 texture for the colour swatch; OnGUI writes the selected colour into it on each
		// pass and stretches it over the swatch rectangle.
		txColorDisplay =
			new Texture2D(1,1,TextureFormat.ARGB32,false);

		// stajl draws the red "OK" marks and the percentages in the achievements panel. OnGUI
		// drops it and subtitlesstyle to size 20 on screens narrower than 1000 pixels.
		stajl.fontSize=40;
		stajl.font=fnt;
		stajl.normal.textColor=Color.red;
		pixelStyle = new GUIStyle();
		pixelStyle.fixedWidth = 40f;
		pixelStyle.fixedHeight = 60f;
		pixelStyle.border = new RectOffset (0, 0, 0, 0);
		pixelStyle.overflow =new RectOffset(0,0,0,0);
		pixelStyle.stretchHeight = true;
		pixelStyle.stretchWidth = true;
		subtitlesstyle=new GUIStyle ();
		subtitlesstyle.fontSize=30;
		subtitlesstyle.normal.textColor=Color.white;
		strAchievements = "Achievements";
		strLeaderboard =  "Leaderboards";
		strMultiplayer ="Multiplayer";
		Color col;

		col = new Color (); //initialy the alpha value is 0 so I reset it 
		col.a = 1;

		// PlayerPrefs.GetFloat returns 0 for a missing key, so a fresh install reads 0 and counts
		// as a first run.
		if (PlayerPrefs.GetFloat ("winPercentage") < 1) {
			firstTime = true;
		}

		if (!firstTime) {
			// A missing key reads as an empty string, which matches no case and leaves the Balloon
			// set above.
			string vehicl = PlayerPrefs.GetString ("vehicle");
			if (vehicl != null) {
				switch (vehicl) {
				case "Spider":
					selectedVehicle = Menu.vehicle.Spider;
					break;
				case "Bird":
					selectedVehicle = Menu.vehicle.Bird;
					break;
				case "Drone":
					selectedVehicle = Menu.vehicle.Drone;
					break;
				case "Helicopter":
					selectedVehicle = Menu.vehicle.Helicopter;
					break;
				case "Balloon":
					selectedVehicle = Menu.vehicle.Balloon;
					break;
				case "Jetman":
					selectedVehicle = Menu.vehicle.Jetman;
					break;
				case "Global_Hawk":
					selectedVehicle = Menu.vehicle.Global_Hawk;
					break;
				}
			}

			// Only r, g and b are restored here, so alpha stays at the 1 set above, even though
			// the save paths also store "a".
			col.r = PlayerPrefs.GetFloat ("r");
			col.g = PlayerPrefs.GetFloat ("g");
			col.b = PlayerPrefs.GetFloat ("b");

			winPercentage = PlayerPrefs.GetFloat ("winPercentage");
			winTime = PlayerPrefs.GetFloat ("winTime");
			enemies = PlayerPrefs.GetFloat ("enemies");
			// Flags are stored as bool.ToString() text, so only the exact strings "True" and
			// "False" change a field. Any other value keeps the field's default: false, or the
			// inspector value for the public night and mousecontrol.
			string tmp = PlayerPrefs.GetString ("lowres");
			if (tmp =="True") {
				lowres = true;

			}
			if (tmp =="False") {
				lowres = false;
			}
			tmp = PlayerPrefs.GetString ("simpleGraphics");
			if (tmp =="True") {
				simpleGraphics = true;

			}
			if (tmp =="False") {
				simpleGraphics = false;
			}
			tmp = PlayerPrefs.GetString ("night");
			if (tmp =="True") {
				night = true;
				
			}
			if (tmp =="False") {
				night = false;
			}
			tmp = PlayerPrefs.GetString ("pie");
			if (tmp =="True") {
				pie = true;
				
			}
			if (tmp =="False") {
				pie = false;
			}
			tmp = PlayerPrefs.GetString ("mousecontrol");
			if (tmp =="True") {
				mousecontrol = true;
				
			}
			if (tmp =="False") {
				mousecontrol = false;
			}
			// "multiplayer" becomes "True" when a player signs in or uses a multiplayer button,
			// and stays so until Sign out writes "False". While it is "True", Start retries
			// sign-in and restores the last multiplayer level.
			tmp = PlayerPrefs.GetString ("multiplayer");
			if (tmp =="True") {
				if (!Social.localUser.authenticated) {
					mWaitingForAuth = true;
					strBuyMessage = "Authenticating...";
					StartCoroutine ("ClearMessagefield");
					// The callback arrives after Start has returned and only updates the status
					// text that OnGUI shows.
					Social.localUser.Authenticate ((bool success) => {
						mWaitingForAuth = false;
						strBuyMessage = success ? "Successfully authenticated" : "Authentication failed.";
						StartCoroutine ("ClearMessagefield");
						tmp = PlayerPrefs.GetString ("mousecontrol");
					});
				}
				// This is the reverse of the GameVariant table in CreateQuickGame: a stored 18
				// selects Chicago and 9 selects London. A value with no case, including 0 from a
				// missing key, keeps London from above.
				int lvl = PlayerPrefs.GetInt ("Level");
				switch (lvl) {
				case 1:
					SelectedLevel=Level.Saint_Petersburg;
					break;
				case 3:
					SelectedLevel=Level.Stockholm;
					break;
				case 2:
					SelectedLevel=Level.Baltic_sea;
					break;
				case 4:
					SelectedLevel=Level.Angkor_Wat;
					break;
				case 5:
					SelectedLevel=Level.Ayutthaya;
					break;
				case 6:
					SelectedLevel=Level.Berlin;
					break;
				case 18:
					SelectedLevel=Level.Chicago;
					break;
				case 11:
					SelectedLevel=Level.Chichen_Itza;
					break;
				case 7:
					SelectedLevel=Level.Constantinople;
					break;
				case 8:
					SelectedLevel=Level.Hong_Kong;
					break;
				case 19:
					SelectedLevel=Level.Las_Vegas;
					break;
				case 9:
					SelectedLevel=Level.London;
					break;
				case 10:
					SelectedLevel=Level.Macchio_Picchu;
					break;
				case 12:
					SelectedLevel=Level.New_York;
					break;
				case 13:
					SelectedLevel=Level.Rapa_Nui;
					break;
				case 14:
					SelectedLevel=Level.Rio;
					break;
				case 15:
					SelectedLevel=Level.Rome;
					break;
				case 17:
					SelectedLevel=Level.Shanghai;
					break;
				case 16:
					SelectedLevel=Level.Thera;
					break;
				case 20:
					SelectedLevel=Level.Planet_Earth;
					break;
				case 22:
					SelectedLevel=Level.Tenochtitlán;
					break;
				case 23:
					SelectedLevel=Level.Paris;
					break;
				default:
					break;
				}
			}
				
			
		} else
		{
			// First run: the Drone, a random preset colour, full graphics, day, touch controls, a
			// 100% target, a 120-second limit, and slider value 3, which the label shows as 4
			// enemies.
			selectedVehicle=Menu.vehicle.Drone;
			int presetIndex = UnityEngine.Random.Range( 0, 7 );
			switch (presetIndex )
			{
				case 0: col = Color.blue; break;
				case 1: col = Color.cyan; break; 
				case 2: col = Color.gray; break;
				case 3: col = Color.green; break; 
				case 4: col = Color.magenta; break;
				case 5: col = Color.white; break; 
				case 6: col = Color.yellow; break; 
				case 7: col = Color.red; break; 
				default: col = Color.red; break; 
			}
			lowres = false;
			simpleGraphics = false;
			night = false;
			pie = false;
			mousecontrol = false;
			winPercentage = 100;
			winTime = 120 ;
			enemies = 3;
			gametypeMultiplayer=false;
		}
			// From here on, the colour picker component on this object holds the colour; Update,
			// OnGUI and every save path read it back from there.
			GetComponent<therealColorPicker> ().SelectedColor = col;

		if (gametypeMultiplayer) {
			InvitationManager.Instance.Setup();
		}
		smallFont = new GUIStyle();
		largeFont = new GUIStyle();
		
		smallFont.fontSize = 10;
		largeFont.fontSize = 32;
		
		largeFont.normal.textColor = Color.white;
		
		smallFont.normal.textColor = Color.white;
		
		GUI.contentColor = Color.white;
		GUI.contentColor = Color.yellow;
		// The globe starts with the day or night material; OnGUI swaps it later when the night
		// setting changes.
		if (night) {
			menuCylinder.GetComponent<MeshRenderer>().material=nightEarth;
		}
		if (!night) {
			menuCylinder.GetComponent<MeshRenderer>().material=dayEarth;
		}
		// Builds the preview for the restored vehicle, replacing the tagged placeholder found
		// above.
		displayAvatar ();
	}

	/// <summary>
	/// The multiplayer panel's sign-in callback registers this method with Play Games. An
	/// auto-accept invitation is joined at once: ads are closed, the level list is hidden and the
	/// wait screen is set before the accept call, so progress from mListener shows right away. Any
	/// other invitation is only stored.
	/// </summary>
	public void OnInvitationReceived(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
	                                 bool shouldAutoAccept) {
		if (shouldAutoAccept) {
			GameObject[] ads=GameObject.FindGameObjectsWithTag("ad");
			foreach(GameObject ad in ads){
				ad.GetComponent<adController>().closeAds();
				Destroy(ad);
			}
			showLevels=false;
			ShowWaitScreen();
			PlayGamesPlatform.Instance.RealTime.AcceptInvitation(invitation.InvitationId, mListener);
		}	else {
			// store invitation
			mIncomingInvitation = invitation;
		}
	}
	/// <summary>
	/// Starts automatic matchmaking for SelectedLevel. The level becomes its variant number, which
	/// is stored in levelManager along with the not-invited flag and then sent as the room variant;
	/// Play Games only matches players who ask for the same variant. With "2 players" shown,
	/// selectedOpponents is 1, so the room may hold 2 to 4 players.
	/// </summary>
	public void CreateQuickGame(){
		// Each ad object is told to close and is then destroyed; the same loop opens every method
		// that leaves the menu.
		GameObject[] ads=GameObject.FindGameObjectsWithTag("ad");
		foreach(GameObject ad in ads){
			ad.GetComponent<adController>().closeAds();
			Destroy(ad);
		}
		menuCylinder.SetActive(false);
		// Variant numbers are not the enum values: Saint_Petersburg is 1, Baltic_sea is 2,
		// Stockholm is 3, London is 9, Chicago is 18 and Paris is 23, and no level uses 21. Start
		// and CreateWithInvitationScreen hold the same numbers, so all three tables must change
		// together.
		switch (SelectedLevel) {
		case Level.Saint_Petersburg:
			GameVariant=1;
			break;
		case Level.Stockholm:
			GameVariant=3;
			break;
		case Level.Baltic_sea:
			GameVariant=2;
			break;
		case Level.Angkor_Wat:
			GameVariant=4;
			break;
		case Level.Ayutthaya:
			GameVariant=5;
			break;
		case Level.Berlin:
			GameVariant=6;
			break;
		case Level.Chicago:
			GameVariant=18;
			break;
		case Level.Chichen_Itza:
			GameVariant=11;
			break;
		case Level.Constantinople:
			GameVariant=7;
			break;
		case Level.Hong_Kong:
			GameVariant=8;
			break;
		case Level.Las_Vegas:
			GameVariant=19;
			break;
		case Level.London:
			GameVariant=9;
			break;
		case Level.Macchio_Picchu:
			GameVariant=10;
			break;
		case Level.New_York:
			GameVariant=12;
			break;
		case Level.Rapa_Nui:
			GameVariant=13;
			break;
		case Level.Rio:
			GameVariant=14;
			break;
		case Level.Rome:
			GameVariant=15;
			break;
		case Level.Shanghai:
			GameVariant=17;
			break;
		case Level.Thera:
			GameVariant=16;
			break;
		case Level.Planet_Earth:
			GameVariant=20;
			break;
		case Level.Tenochtitlán:
			GameVariant=22;
			break;
		case Level.Paris:
			GameVariant=23;
			break;
		}
	
		levelManager.getInstance ().setLevel (GameVariant);
		levelManager.getInstance ().unsetisInvited ();
		((PlayGamesPlatform) Social.Active).RealTime.CreateQuickGame (selectedOpponents, MaxOpponents, GameVariant, mListener);
	}
	/// <summary>
	/// Creates a room through the Play Games invitation screen for SelectedLevel. It uses the same
	/// variant table and opponent bounds as CreateQuickGame. It also marks this player as master
	/// and, when the subroom option bAllow is on, tells levelManager to accept level changes.
	/// </summary>
	public void CreateWithInvitationScreen(int levelnumber) {
		GameObject[] ads=GameObject.FindGameObjectsWithTag("ad");
		foreach(GameObject ad in ads){
			ad.GetComponent<adController>().closeAds();
			Destroy(ad);
		}
		menuCylinder.SetActive(false);
		if (bAllow) {
			levelManager.getInstance().setAcceptLevelChange();
		}
		

		switch (SelectedLevel) {
		case Level.Saint_Petersburg:
			GameVariant=1;
			break;
		case Level.Stockholm:
			GameVariant=3;
			break;
		case Level.Baltic_sea:
			GameVariant=2;
			break;
		case Level.Angkor_Wat:
			GameVariant=4;
			break;
		case Level.Ayutthaya:
			GameVariant=5;
			break;
		case Level.Berlin:
			GameVariant=6;
			break;
		case Level.Chicago:
			GameVariant=18;
			break;
		case Level.Chichen_Itza:
			GameVariant=11;
			break;
		case Level.Constantinople:
			GameVariant=7;
			break;
		case Level.Hong_Kong:
			GameVariant=8;
			break;
		case Level.Las_Vegas:
			GameVariant=19;
			break;
		case Level.London:
			GameVariant=9;
			break;
		case Level.Macchio_Picchu:
			GameVariant=10;
			break;
		case Level.New_York:
			GameVariant=12;
			break;
		case Level.Rapa_Nui:
			GameVariant=13;
			break;
		case Level.Rio:
			GameVariant=14;
			break;
		case Level.Rome:
			GameVariant=15;
			break;
		case Level.Shanghai:
			GameVariant=17;
			break;
		case Level.Thera:
			GameVariant=16;
			break;
		case Level.Planet_Earth:
			GameVariant=20;
			break;
			case Level.Tenochtitlán:
			GameVariant=22;
			break;
		case Level.Paris:
			GameVariant=23;
			break;
		default:
				break;
		}
		// This host path calls unsetisInvited and setMaster; both accept paths below set the
		// opposite pair.
		levelManager.getInstance ().unsetisInvited ();
		levelManager.getInstance ().setMaster ();
		levelManager.getInstance().setLevel(GameVariant);
		((PlayGamesPlatform) Social.Active).RealTime.CreateWithInvitationScreen(selectedOpponents, MaxOpponents, GameVariant, mListener);
	}
	/// <summary>
	/// Opens the Play Games invitation inbox. No level is set on this path; levelManager is only
	/// told that this player is invited and not master.
	/// </summary>
	public void AcceptFromInbox() {
		GameObject[] ads=GameObject.FindGameObjectsWithTag("ad");
		foreach(GameObject ad in ads){
			ad.GetComponent<adController>().closeAds();
			Destroy(ad);
		}
		menuCylinder.SetActive(false);
		levelManager.getInstance ().unsetMaster ();
		levelManager.getInstance ().setisInvited ();
		((PlayGamesPlatform) Social.Active).RealTime.AcceptFromInbox(mListener);
	}

	/// <summary>
	/// Joins one invitation by its id, with the same role flags as AcceptFromInbox. Unlike the
	/// other room paths, it does not hide the globe.
	/// </summary>
	public void AcceptInvitation(string invitationId) {
		GameObject[] ads=GameObject.FindGameObjectsWithTag("ad");
		foreach(GameObject ad in ads){
			ad.GetComponent<adController>().closeAds();
			Destroy(ad);
		}
		levelManager.getInstance ().unsetMaster ();
		levelManager.getInstance ().setisInvited ();
		((PlayGamesPlatform) Social.Active).RealTime.AcceptInvitation(invitationId, mListener);
	}


	// Update is called once per frame
	void Update () {
		// The colour picker reads its settings flag from here every frame, so it follows the
		// settings panel's state.
		GetComponent<therealColorPicker>().settings=settings;
		currenColor = GetComponent<therealColorPicker>().SelectedColor;
		// Tints the preview model with the picker's colour every frame, except renderers whose
		// shared material is named "player1". Writing renderer.material gives each renderer its
		// own material instance, so the tint does not reach the shared asset.
		foreach (MeshRenderer child in this.publicEnemy.transform.GetComponentsInChildren<MeshRenderer>()) {
			if(child.renderer.sharedMaterial.name!="player1")
			child.renderer.material.color=currenColor;
					}
		foreach (SkinnedMeshRenderer child in this.publicEnemy.transform.GetComponentsInChildren<SkinnedMeshRenderer>()) {
			if(child.renderer.sharedMaterial.name!="player1")
				child.renderer.material.color=currenColor;
		}
		// Because the globe follows showLevels every frame, hiding it elsewhere lasts only while
		// showLevels stays false.
		if (showLevels) {
			menuCylinder.SetActive(true);
			
		}else {
			menuCylinder.SetActive(false);
		}

		// Escape (the Android back key) quits the app only while the settings panel is closed.
		if (Input.GetKeyDown (KeyCode.Escape)&& !settings) {
		Application.Quit();
		}

	}


	/// <summary>
	/// Leaves the menu for a single-player scene by build index. It closes the ads, passing the
	/// level on, hides the level list and the GUI, shows "Loading" and saves every setting that
	/// Start reads. PlayerPrefs.Save runs before the load, so the values reach disk before the
	/// scene changes.
	/// </summary>
	public void loadlevel(int level)
	{
		GameObject[] ads=GameObject.FindGameObjectsWithTag("ad");
		foreach(GameObject ad in ads){
			ad.GetComponent<adController>().closeAds(level);
			Destroy(ad);
		}
		showLevels=false;
		hideeverything = true;

		strBuyMessage="Loading " ;
		StartCoroutine("ClearMessagefield");
		Color col= GetComponent<therealColorPicker> ().SelectedColor;
		
		PlayerPrefs.SetFloat ("r",col.r);
		PlayerPrefs.SetFloat ("g",col.g);
		PlayerPrefs.SetFloat ("b",col.b);
		PlayerPrefs.SetFloat ("a",col.a);
		PlayerPrefs.SetString("night",night.ToString());
		PlayerPrefs.SetString("lowres",lowres.ToString());
		PlayerPrefs.SetString("pie",pie.ToString());
		PlayerPrefs.SetString("simpleGraphics",simpleGraphics.ToString());
		PlayerPrefs.SetString("mousecontrol",mousecontrol.ToString());
		PlayerPrefs.SetFloat("winPercentage",winPercentage);
		PlayerPrefs.SetFloat("winTime",winTime);
		PlayerPrefs.SetFloat("enemies",enemies);
		PlayerPrefs.SetString("vehicle",selectedVehicle.ToString());
		PlayerPrefs.Save ();
		Application.LoadLevel(level);
	}
	/// <summary>
	/// Works like the int overload but loads the scene by name; the level buttons in OnGUI pass
	/// names such as "london" or "earth". Its saved keys must stay the same as the other overload's
	/// and as Start's reads.
	/// </summary>
	public void loadlevel(string level)
	{
		GameObject[] ads=GameObject.FindGameObjectsWithTag("ad");
		foreach(GameObject ad in ads){
			ad.GetComponent<adController>().closeAds(level);
			Destroy(ad);
		}
		showLevels=false;

		hideeverything = true;
		strBuyMessage="Loading " ;
		StartCoroutine("ClearMessagefield");
		Color col= GetComponent<therealColorPicker> ().SelectedColor;
		
		PlayerPrefs.SetFloat ("r",col.r);
		PlayerPrefs.SetFloat ("g",col.g);
		PlayerPrefs.SetFloat ("b",col.b);
		PlayerPrefs.SetFloat ("a",col.a);
		PlayerPrefs.SetString("night",night.ToString());
		PlayerPrefs.SetString("lowres",lowres.ToString());
		PlayerPrefs.SetString("pie",pie.ToString());
		PlayerPrefs.SetString("simpleGraphics",simpleGraphics.ToString());
		PlayerPrefs.SetString("mousecontrol",mousecontrol.ToString());
		PlayerPrefs.SetFloat("winPercentage",winPercentage);
		PlayerPrefs.SetFloat("winTime",winTime);
		PlayerPrefs.SetFloat("enemies",enemies);
		PlayerPrefs.SetString("vehicle",selectedVehicle.ToString());
		PlayerPrefs.Save ();
		Application.LoadLevel(level);
	}
	/// <summary>
	/// Returns a channel value below 1: an integer from 0 to 9999998 divided by 10,000,000, so at
	/// most 0.9999998.
	/// </summary>
	private float RandomColor()
	{
		float c = UnityEngine.Random.Range(0, 9999999) / 10000000f;
		return c;
	}
	private void endgame()
	{
		Application.Quit ();
	}

	/// <summary>
	/// Shows one subtitles entry in strMessage every 5 seconds, then waits 5 more seconds after the
	/// last one. The first Pop runs before Count is checked, so callers must fill the list before
	/// starting; each achievement button pushes at least one line. strMessage keeps the last line
	/// after the routine ends.
	/// </summary>
	IEnumerator showSubtitles(){
		do {
			strMessage=subtitles.Pop();
			yield return new WaitForSeconds(5);

		}
		while(subtitles.Count>0);
		yield return new WaitForSeconds(5);
	}
	/// <summary>
	/// Clears strBuyMessage 4 seconds after it starts. Each StartCoroutine runs its own timer, so
	/// the first one to expire clears whatever message is current. The waiting screen rewrites the
	/// text on every pass, which keeps it visible.
	/// </summary>
	IEnumerator ClearMessagefield()
	{
		yield return new WaitForSeconds(4);
		
		strBuyMessage=string.Empty;
		
		
	}
	/// <summary>
	/// OnGUI runs several times per frame, for layout, repaint and input events. Every label and
	/// button is redrawn on each pass, and GUI.Button returns true only in the pass that handles
	/// the click. Captions that depend on state are rebuilt at the start of each pass, so a toggle
	/// changes its label on the next pass.
	/// </summary>
	void OnGUI()
	{
		// Screens narrower than 1000 pixels get 20-point text for the red marks and the status
		// line.
		if (Screen.width < 1000) {
			stajl.fontSize=20;
			subtitlesstyle.fontSize=20;
		}

		// Apply uploads the changed pixel to the GPU; without it, the swatch drawn below would
		// keep its old colour.
		if (txColorDisplay != null) {

			txColorDisplay.SetPixel(1, 1, GetComponent<therealColorPicker> ().SelectedColor);
			txColorDisplay.Apply ();
		}

		// Draws the status line for strBuyMessage on every pass; ClearMessagefield empties it a
		// few seconds after each message is set.
		GUI.Label(new Rect(3f*Screen.width/widthscale-Screen.height*0.2f, 8*Screen.height/heightscale-Screen.height*0.125f/4, Screen.width * boxwidthscale, Screen.height * boxheightscale/2), strBuyMessage,subtitlesstyle);
		// While a room is being joined, the message shows the listener's progress. A host who
		// chose London sees, for example, "Loading London 40%"; an invited player sees "Loading
		// 40%".
		if (mWaitingForRoom){
			if (!binvited) {
			strBuyMessage = "Loading " + SelectedLevel.ToString() + " " + mListener.m_roomProgress.ToString () + "%";
			}
			if (binvited) {
				strBuyMessage = "Loading  " + mListener.m_roomProgress.ToString () + "%";
			}
			StartCoroutine ("ClearMessagefield");
		}
		// Cancel leaves the pending room through Play Games and clears both the waiting state and
		// quickgame, so the multiplayer panel shows again.
		if (mWaitingForRoom && GUI.Button(new Rect
		                                  (3*Screen.width/widthscale-Screen.width*0.125f, 9*Screen.height/heightscale-Screen.height*0.125f/4,
		                                   4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), "Cancel")){
			quickgame=false;
			strBuyMessage = "Loading room cancelled.";
			StartCoroutine ("ClearMessagefield");
			mWaitingForRoom = false;
			PlayGamesPlatform.Instance.RealTime.LeaveRoom();
		}
		// Everything inside this block stops drawing once loadlevel sets hideeverything, leaving
		// only the status line and the wait controls.
		if (!hideeverything) {
		
			string btnText;
			if (settings) {
				btnText="Return";
			}
			else{
				btnText="Settings";
			}
			if (gametypeMultiplayer) {
				strMultiplayer="Return";
			}else {
				strMultiplayer="Multiplayer";
			}
			if(displayAchievements){
				strAchievements="Return";
			}else {
				strAchievements="Achievements";
			}
			if(!bAllow){
				strAllow="Allow subrooms";
			}else {
				strAllow="No subrooms";
			}
			if (!lowres) {
				resolution="Full number of tiles";
			}else {
				resolution="Decreased number of tiles";
			}
			if (!simpleGraphics) {
				strgraphics="Full graphics";
			}else {
				strgraphics="Simplified graphics";
			}
			string strNight;
			if (!night) {
				strNight="Day";
			}else {
				strNight="Night";
			}
			if (!mousecontrol) {
				strMousecontrol="Touch controls";
			}else {
				strMousecontrol="Mouse controls";
			}

			// The multiplayer panel shows while multiplayer is selected and no quick game is
			// pending, and it hides the level list. Until Social.localUser is authenticated, only
			// Log in / Sign out appears.
			if (!quickgame && gametypeMultiplayer) {

				showLevels=false;
				if(!Social.localUser.authenticated){
				strLogin="Log in";
				}
				if(Social.localUser.authenticated){
					strLogin="Sign out";
				}
			// On a 1920x1080 screen this button's rect is x = 3*1920/5 - 240 = 912, y = 4*1080/12
			// - 33.75 = 326.25, and 345.6 by 81 in size. The other panel buttons change only the
			// column and row multipliers.
			if (GUI.Button(new Rect
						   (3*Screen.width/widthscale-Screen.width*0.125f, 4*Screen.height/heightscale-Screen.height*0.125f/4,
				  4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), strLogin)){
						// The callback runs once authentication finishes. It marks "multiplayer"
						// in PlayerPrefs and registers OnInvitationReceived, so invitations reach
						// this menu.
						if(!Social.localUser.authenticated){
							mWaitingForAuth = true;
							strBuyMessage = "Authenticating...";
							StartCoroutine ("ClearMessagefield");
							Social.localUser.Authenticate ((bool success) => {
								mWaitingForAuth = false;
								PlayerPrefs.SetString("multiplayer","True");
								PlayGamesPlatform.Instance.RegisterInvitationDelegate(OnInvitationReceived);
								strBuyMessage = success ? "Successfully authenticated" : "Authentication failed.";
								StartCoroutine ("ClearMessagefield");
							});
						}else{
							// Sign out writes "multiplayer" as "False" and saves at once, so the
							// next Start skips the automatic sign-in.
							strBuyMessage="Signing out.";
							StartCoroutine("ClearMessagefield");
							((PlayGamesPlatform)Social.Active).SignOut();
							PlayerPrefs.SetString("multiplayer","False");
							
							PlayerPrefs.Save ();
					}
							
					}
				if(Social.localUser.authenticated){
			if (GUI.Button(new Rect
							   (2*Screen.width/widthscale-Screen.width*0.125f, 4*Screen.height/heightscale-Screen.height*0.125f/4,
					  4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), (selectedOpponents+1).ToString()+" players")){
						// Cycles the opponent count 1 → 2 → 3 → 1. The caption adds one for this
						// player, so it reads 2, 3 and 4 players.
						switch (selectedOpponents){
						case 1:
							selectedOpponents=2;
							break;
						case 2:
							selectedOpponents=3;
							break;
						case 3:
							selectedOpponents=1;
							break;
						default:
							break;
						}
					}
				
				
			if (GUI.Button(new Rect
							   (2*Screen.width/widthscale-Screen.width*0.125f, 5*Screen.height/heightscale-Screen.height*0.125f/4,
					  4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), SelectedLevel.ToString())) {
						// Steps through all 22 levels in a fixed order that matches neither the
						// enum nor the variant numbers, wrapping from Thera back to Angkor_Wat. A
						// level added to the enum needs a case here, or the button stops advancing
						// once it reaches that level.
						switch (SelectedLevel) {
						case Level.Angkor_Wat:
							SelectedLevel = Level.Ayutthaya;
							break;
						case Level.Ayutthaya:
							SelectedLevel = Level.Baltic_sea;
							break;
						case Level.Baltic_sea:
							SelectedLevel = Level.Berlin;
							break;
						case Level.Berlin:
							SelectedLevel = Level.Chicago;
							break;
						case Level.Chicago:
							SelectedLevel = Level.Chichen_Itza;
							break;
						case Level.Chichen_Itza:
							SelectedLevel = Level.Constantinople;
							break;
						case Level.Constantinople:
							SelectedLevel = Level.Hong_Kong;
							break;
						case Level.Hong_Kong:
							SelectedLevel = Level.Las_Vegas;
							break;
						case Level.Las_Vegas:
							SelectedLevel = Level.London;
							break;
						case Level.London:
							SelectedLevel = Level.Macchio_Picchu;
							break;
						case Level.Macchio_Picchu:
							SelectedLevel = Level.New_York;
							break;
						case Level.New_York:
							SelectedLevel = Level.Rapa_Nui;
							break;
						case Level.Rapa_Nui:
							SelectedLevel = Level.Paris;
							break;
						case Level.Paris:
							SelectedLevel = Level.Planet_Earth;
							break;
						case Level.Planet_Earth:
							SelectedLevel = Level.Rio;
							break;
						case Level.Rio:
							SelectedLevel = Level.Rome;
							break;
						case Level.Rome:
							SelectedLevel = Level.Saint_Petersburg;
							break;
						case Level.Saint_Petersburg:
							SelectedLevel = Level.Shanghai;
							break;
						case Level.Shanghai:
							SelectedLevel = Level.Stockholm;
							break;
						case Level.Stockholm:
							SelectedLevel = Level.Tenochtitlán;
							break;
						case Level.Tenochtitlán:
							SelectedLevel = Level.Thera;
							break;
						case Level.Thera:
							SelectedLevel = Level.Angkor_Wat;
							break;
						default:
							break;
						}
					}
				
			if (GUI.Button(new Rect
							   (2*Screen.width/widthscale-Screen.width*0.125f, 6*Screen.height/heightscale-Screen.height*0.125f/4,
					  4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), selectedVehicle.ToString())) {
						
						// Cycles through all seven vehicles: Balloon, Bird, Drone, Global_Hawk,
						// Helicopter, Spider, Jetman and back. It then rebuilds the preview model.
						// The settings panel has the same cycle, and the two must keep the same
						// order.
						switch (selectedVehicle) {
						case vehicle.Jetman:
							selectedVehicle = vehicle.Balloon;
							break;
						case vehicle.Balloon:
							selectedVehicle = vehicle.Bird;
							break;
						case vehicle.Bird:
							selectedVehicle = vehicle.Drone;
							break;
						case vehicle.Drone:
							selectedVehicle = vehicle.Global_Hawk;
							break;
						case vehicle.Global_Hawk:
							selectedVehicle = vehicle.Helicopter;
							break;
						case vehicle.Helicopter:
							selectedVehicle = vehicle.Spider;
							break;
						case vehicle.Spider:
							selectedVehicle = vehicle.Jetman;
							break;
						default:
							break;
						}
						displayAvatar ();
					}
				if (GUI.Button(new Rect
							   (3*Screen.width/widthscale-Screen.width*0.125f, 5*Screen.height/heightscale-Screen.height*0.125f/4,
					  4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), "Quick game")){
						// quickgame hides this panel until Cancel is pressed. All settings are
						// saved, with "multiplayer" set to "True", before the room request, so the
						// next Start restores them and retries sign-in.
						quickgame=!quickgame;
						Color col= GetComponent<therealColorPicker> ().SelectedColor;
						binvited=false;
						PlayerPrefs.SetFloat ("r",col.r);
						PlayerPrefs.SetFloat ("g",col.g);
						PlayerPrefs.SetFloat ("b",col.b);
						PlayerPrefs.SetFloat ("a",col.a);
						PlayerPrefs.SetString("night",night.ToString());
						PlayerPrefs.SetString("lowres",lowres.ToString());
						PlayerPrefs.SetString("pie",pie.ToString());
						PlayerPrefs.SetString("simpleGraphics",simpleGraphics.ToString());
						PlayerPrefs.SetString("mousecontrol",mousecontrol.ToString());
						PlayerPrefs.SetFloat("winPercentage",winPercentage);
						PlayerPrefs.SetFloat("winTime",winTime);
						PlayerPrefs.SetFloat("enemies",enemies);
					PlayerPrefs.SetString("multiplayer","True");
						PlayerPrefs.SetString("vehicle",selectedVehicle.ToString());
						PlayerPrefs.Save ();
					mWaitingForRoom=true;
					CreateQuickGame();
				}
				int selectedOpponents_=0;
					
			if (GUI.Button(new Rect
							   (3*Screen.width/widthscale-Screen.width*0.125f, 6*Screen.height/heightscale-Screen.height*0.125f/4,
					  4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), "Create invitation")){
						// Host path through the Play Games invitation screen; clearing binvited
						// keeps the level name in the wait text.
						binvited=false;
						binvitation=!binvitation;
						Color col= GetComponent<therealColorPicker> ().SelectedColor;
						
						PlayerPrefs.SetFloat ("r",col.r);
						PlayerPrefs.SetFloat ("g",col.g);
						PlayerPrefs.SetFloat ("b",col.b);
						PlayerPrefs.SetFloat ("a",col.a);
						PlayerPrefs.SetString("night",night.ToString());
						PlayerPrefs.SetString("lowres",lowres.ToString());
						PlayerPrefs.SetString("pie",pie.ToString());
						PlayerPrefs.SetString("simpleGraphics",simpleGraphics.ToString());
						PlayerPrefs.SetString("mousecontrol",mousecontrol.ToString());
						PlayerPrefs.SetFloat("winPercentage",winPercentage);
						PlayerPrefs.SetFloat("winTime",winTime);
						PlayerPrefs.SetFloat("enemies",enemies);
						PlayerPrefs.SetString("multiplayer","True");
						PlayerPrefs.SetString("vehicle",selectedVehicle.ToString());
						PlayerPrefs.Save ();
					mWaitingForRoom=true;
					CreateWithInvitationScreen(selectedOpponents_);
				}

				// Hidden while a quick game is pending. It marks this player as invited, saves the
				// settings and opens the inbox.
				if (!quickgame && GUI.Button(new Rect
				                            (3 * Screen.width / widthscale - Screen.width * 0.125f, 7 * Screen.height / heightscale - Screen.height * 0.125f / 4,
				                             4 * Screen.width * boxwidthscale / 4, Screen.height * boxheightscale / 2), "Accept invitation")) {
					binvited=true;
					Color col= GetComponent<therealColorPicker> ().SelectedColor;
					PlayerPrefs.SetFloat ("r",col.r);
					PlayerPrefs.SetFloat ("g",col.g);
					PlayerPrefs.SetFloat ("b",col.b);
					PlayerPrefs.SetFloat ("a",col.a);
					PlayerPrefs.SetString("night",night.ToString());
					PlayerPrefs.SetString("lowres",lowres.ToString());
					PlayerPrefs.SetString("pie",pie.ToString());
					PlayerPrefs.SetString("simpleGraphics",simpleGraphics.ToString());
					PlayerPrefs.SetString("mousecontrol",mousecontrol.ToString());
					PlayerPrefs.SetFloat("winPercentage",winPercentage);
					PlayerPrefs.SetFloat("winTime",winTime);
					PlayerPrefs.SetFloat("enemies",enemies);
					PlayerPrefs.SetString("multiplayer","True");
					PlayerPrefs.SetString("vehicle",selectedVehicle.ToString());
					PlayerPrefs.Save ();
					PlayerPrefs.SetString("vehicle",selectedVehicle.ToString());
					
					
					PlayerPrefs.Save ();
					mWaitingForRoom = true;
					AcceptFromInbox();
				}
				}
				}

			if (night) {
				// Material names are compared so the globe material is only reassigned when
				// day/night actually changed, not every GUI pass. The shared material is read, since
				// reading material would make an instance of another name.
				if (this.menuCylinder.GetComponent<MeshRenderer>().sharedMaterial.name!="WorldatNight")
						{
				this.menuCylinder.GetComponent<MeshRenderer>().material = nightEarth;
						}
			}
			if (!night) {
				if (this.menuCylinder.GetComponent<MeshRenderer>().sharedMaterial.name!="world")
						{
				this.menuCylinder.GetComponent<MeshRenderer>().material = dayEarth;
						}
			}
			// While the settings panel is open, every pass shows the colour picker's renderer and
			// closes the leaderboard and multiplayer panels.
			if (settings) {
				colPicker.renderer.enabled=true;
				leaderboard=false;
				gametypeMultiplayer=false;
				showLevels=false;
				// The slider keeps winPercentage between 33 and 100. The label truncates it, so
				// 66.9 reads "66 %".
				GUI.Label(new Rect(5*Screen.width/widthscale-Screen.width*0.25f, 3*Screen.height/heightscale-Screen.height*0.125f/4, 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), "Control " + ((int)winPercentage).ToString()+ " % " );
				winPercentage=GUI.HorizontalSlider(new Rect(5*Screen.width/widthscale-Screen.width*0.25f, 4*Screen.height/heightscale-Screen.height*0.125f/4, 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/4), winPercentage, 33, 100);
				
				
				// winTime is shown as minutes and seconds, so 125 reads "2 min 5 seconds". Above
				// 1440 (24 minutes), the label reads "No timelimit", but winTime keeps its number.
				int seconds = ((int)winTime);
				int minutes = ((seconds % 3600) / 60);
				int endseconds = (seconds % 60);


				string secondsText = endseconds.ToString () + " seconds";
				string timeLimitText;
				if (seconds >1440) {
					timeLimitText="No timelimit";

				}else {
					timeLimitText="Timelimit " + minutes + " min " + secondsText ;
				}
				GUI.Label(new Rect(5*Screen.width/widthscale-Screen.width*0.25f, 5*Screen.height/heightscale-Screen.height*0.125f/4, 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), timeLimitText);
				winTime=GUI.HorizontalSlider(new Rect(5*Screen.width/widthscale-Screen.width*0.25f, 6*Screen.height/heightscale-Screen.height*0.125f/4, 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/4), winTime, 60, 1500);

			if (GUI.Button(new Rect
							   (1*Screen.width/widthscale-Screen.width*0.125f, 8*Screen.height/heightscale-Screen.height*0.125f/4,
					  4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), strNight)){
						night=!night;
					}
			if (GUI.Button(new Rect
							   (1*Screen.width/widthscale-Screen.width*0.125f, 7*Screen.height/heightscale-Screen.height*0.125f/4,
					  5*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), strMousecontrol)) {
						
						mousecontrol=!mousecontrol;
					}
				
				
			// The label shows one more than the truncated slider value: 2.7 reads "3 Enemies", and
			// the 0–6 range reads 1 to 7.
			GUI.Label(new Rect(5*Screen.width/widthscale-Screen.width*0.25f, 7*Screen.height/heightscale-Screen.height*0.125f/4, 4*Screen.width * boxwidthscale /4, Screen.height * boxheightscale/2), ""+(1+(int)enemies).ToString()+" Enemies");
			enemies=GUI.HorizontalSlider(new Rect(5*Screen.width/widthscale-Screen.width*0.25f, 8*Screen.height/heightscale-Screen.height*0.125f/4, 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/4), enemies, 0, 6);
				// Taps are also tested against hand-built rects, once a press, in its MouseDown pass;
				// a tap that a button above has used is left to that button. Input.mousePosition has
				// its origin at the bottom left and GUI at the top left, hence Screen.height - y.
				if(Input.GetMouseButtonDown(0) && Event.current.type == EventType.MouseDown){
					Vector2 fingerPos = new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);
					// Each rect repeats the geometry of a control row in this panel. lowres and
					// simpleGraphics have no GUI.Button here, so these taps are their only
					// toggles.
					Rect nightRect = new Rect(1*Screen.width/widthscale-Screen.width*0.125f, 8*
					                          Screen.height/heightscale-Screen.height*0.125f/4,4*Screen.width*boxwidthscale/4,Screen.height*boxheightscale/2);
					if(nightRect.Contains(fingerPos))
					{
						night=!night;
					}
					Rect lowresRect = new Rect(1*Screen.width/widthscale-Screen.width*0.125f, 6*
					                          Screen.height/heightscale-Screen.height*0.125f/4,5*Screen.width*boxwidthscale/4,Screen.height*boxheightscale/2);
					if(lowresRect.Contains(fingerPos))
					{
						lowres=!lowres;
					}
					Rect mousecont = new Rect(1*Screen.width/widthscale-Screen.width*0.125f, 7*
					                          Screen.height/heightscale-Screen.height*0.125f/4,5*Screen.width*boxwidthscale/4,Screen.height*boxheightscale/2);
					if(mousecont.Contains(fingerPos))
					{
						mousecontrol=!mousecontrol;
					}
					Rect simpleGraphicsRect = new Rect(3*Screen.width/widthscale-Screen.width*0.125f, 10*
					                      Screen.height/heightscale-Screen.height*0.125f/4,5*Screen.width*boxwidthscale/4,Screen.height*boxheightscale/2);
					if(simpleGraphicsRect.Contains(fingerPos))
					{
						simpleGraphics=!simpleGraphics;
					}
				}
			// The vehicle button in settings uses the same cycle as the one in the multiplayer
			// panel and also rebuilds the preview.
			if (GUI.Button(new Rect
						   (1*Screen.width/widthscale-Screen.width*0.125f, 6*Screen.height/heightscale-Screen.height*0.125f/4,
					  4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), selectedVehicle.ToString())) {
						
						switch (selectedVehicle) {
						case vehicle.Jetman:
							selectedVehicle = vehicle.Balloon;
							break;
						case vehicle.Balloon:
							selectedVehicle = vehicle.Bird;
							break;
						case vehicle.Bird:
							selectedVehicle = vehicle.Drone;
							break;
						case vehicle.Drone:
							selectedVehicle = vehicle.Global_Hawk;
							break;
						case vehicle.Global_Hawk:
							selectedVehicle = vehicle.Helicopter;
							break;
						case vehicle.Helicopter:
							selectedVehicle = vehicle.Spider;
							break;
						case vehicle.Spider:
							selectedVehicle = vehicle.Jetman;
							break;
						default:
							break;
						}
						displayAvatar ();
					}
			}else{
				
				colPicker.renderer.enabled=false;
			}

			// The colour swatch also toggles settings. DrawTexture takes no input, so the swatch's
			// rectangle is hit-tested by hand below.
			GUI.DrawTexture(new Rect(1*Screen.width/widthscale-Screen.width*0.2f, 1*Screen.height/heightscale-Screen.height*0.125f, Screen.height*boxwidthscale/4, Screen.height*boxheightscale), txColorDisplay);
			if(Input.GetMouseButtonDown(0) && !btndown){
				Vector2 fingerPos = new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);
				Rect swatchRect = new Rect(1*Screen.width/widthscale-Screen.width*0.2f, 1*
				                          Screen.height/heightscale-Screen.height*0.125f,Screen.height*boxwidthscale/4,Screen.height*boxheightscale);
				if(swatchRect.Contains(fingerPos))
				{
					btndown=true;
					settings=!settings;
					gametypeMultiplayer=false;
					leaderboard=false;
					displayAchievements=false;
				}
			}
			if(Input.GetMouseButtonUp(0)){
				btndown=false;

			}
		// The Settings, Multiplayer and Achievements buttons, like the swatch, each clear the
		// other panels' flags, so at most one of the three stays set after a click.
		if (GUI.Button(new Rect
					   (1*Screen.width/widthscale-Screen.width*0.2f+70, 1*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4, Screen.height * boxheightscale/2), btnText,subtitlesstyle)) {
				settings=!settings;
				gametypeMultiplayer=false;
				leaderboard=false;
				displayAchievements=false;
				

			}
				GUI.DrawTexture(new Rect(1*Screen.width/widthscale-Screen.width*0.2f, 3*Screen.height/heightscale-Screen.height*0.125f-10, 64, 64), txtmultiplayer);
		if (GUI.Button(new Rect
					   (1*Screen.width/widthscale-Screen.width*0.2f+70, 2*Screen.height/heightscale-Screen.height*0.125f/4+10,
			  4*Screen.width * boxwidthscale /4, Screen.height * boxheightscale/2), strMultiplayer,subtitlesstyle)) {
				gametypeMultiplayer=!gametypeMultiplayer;
				settings=false;
				displayAchievements=false;
			
			
		}
		// The level list comes back whenever neither settings nor multiplayer is open; the
		// achievements panel hides it again further down.
		if(!settings && !gametypeMultiplayer)
		{showLevels=true;}
		GUI.DrawTexture(new Rect(1*Screen.width/widthscale-Screen.width*0.2f, 4*Screen.height/heightscale-Screen.height*0.125f, 64, 64), txtachievements);
	if (GUI.Button(new Rect
			               (1*Screen.width/widthscale-Screen.width*0.2f+70, 3*Screen.height/heightscale-
			                Screen.height*0.125f/4+20,
			                4*Screen.width * boxwidthscale/4,
			                Screen.height * boxheightscale/2),
					strAchievements,subtitlesstyle)) {
			// Signed-out players toggle the local achievements panel. Signed-in players have their
			// local achievements reported to Play Games and then see the Play Games achievements
			// UI.
			if(Social.localUser.authenticated==false){
				gametypeMultiplayer=false;
				settings=false;

				
				
				displayAchievements=!displayAchievements;
			}else{
				uploadLeaderboard();
				PlayGamesPlatform.Instance.ShowAchievementsUI();
			}
				
			}

		// The leaderboard entry is drawn only for a signed-in player.
		if (Social.localUser.authenticated) {
		GUI.DrawTexture(new Rect(1*Screen.width/widthscale-Screen.width*0.2f, 5*Screen.height/heightscale-Screen.height*0.125f, 64, 64), txtleaderboard);
		if (GUI.Button(new Rect
					   (1*Screen.width/widthscale-Screen.width*0.2f+70, 4*Screen.height/heightscale-Screen.height*0.125f/4+20,
			  4*Screen.width * boxwidthscale /4, Screen.height * boxheightscale/2), strLeaderboard,subtitlesstyle)) {
				PlayGamesPlatform.Instance.ShowLeaderboardUI();
			
			}
		}
		if(showLoading)
		{
			GUI.Label(new Rect(3f*Screen.width/widthscale-Screen.width*0.2f, 5*Screen.height/heightscale-Screen.height*0.125f/4+20, 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), "Loading" , stajl);
		
	}
		}

		// This panel hides the level list and shows three things: the current subtitle line, on a
		// button whose click is ignored; the shot-down count stored under "MasterBlaster"; and one
		// button per achievement, each restarting the subtitle sequence.
		if (displayAchievements)
				{
			showLevels=false;
			Rect messageRect = new Rect (2.0f * Screen.width / 10, 9.0f * Screen.height / 10-Screen.height*0.125f, Screen.width / 3f, Screen.height / 8f);
			GUI.Button (messageRect, strMessage, subtitlesstyle);
		GUI.Label(new Rect(2*Screen.width/widthscale-Screen.width*0.125f, 5*Screen.height/heightscale-Screen.height*0.125f/4, 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), "Enemies shot down:"+PlayerPrefs.GetInt("MasterBlaster"),subtitlesstyle);

		if (GUI.Button(new Rect
					   (2*Screen.width/widthscale-Screen.width*0.125f, 4*Screen.height/heightscale-Screen.height*0.125f/4,
			4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),"Ayutthaya pagoda",subtitlesstyle)
							   )
				{
					// StopCoroutine by name stops only coroutines that were started by name, so
					// showSubtitles is always started with a string. The list is cleared so that a
					// new press replaces the old lines instead of adding to them.
					StopCoroutine("showSubtitles");
					subtitles.Clear();
					subtitles.Push("Put a tower on top of at least half of the temples in Ayutthaya");
				StartCoroutine ("showSubtitles");
				}
		if (GUI.Button(new Rect
					   (2*Screen.width/widthscale-Screen.width*0.125f, 8*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),"Tourist in Rome",subtitlesstyle)
							   )
				{
					StopCoroutine("showSubtitles");
					subtitles.Clear();
					subtitles.Push("Place a tower on top the buildings that corresponds to:");
					subtitles.Push("Augustus tomb");
					subtitles.Push("Flavian theatre (Colosseum)");
					subtitles.Push("Pantheon");
					subtitles.Push("Trajan's column");
					subtitles.Push("Place a tower on top the buildings that corresponds to:");
					StartCoroutine ("showSubtitles");
				
				}
		if (GUI.Button(new Rect
					   (2*Screen.width/widthscale-Screen.width*0.125f, 7*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),"Tourist in London",subtitlesstyle)
							   )
				{
					StopCoroutine("showSubtitles");
					subtitles.Clear();
					subtitles.Push("Place a tower on top the buildings that corresponds to:");
					subtitles.Push("Buckingham palace");
					subtitles.Push("S:t Pauls Cathredral");
					subtitles.Push("Big Ben");
					subtitles.Push("Nelsons statue");
					subtitles.Push("Place a tower on top the buildings that corresponds to:");
					StartCoroutine ("showSubtitles");
				
				}
		if (GUI.Button(new Rect
					   (2*Screen.width/widthscale-Screen.width*0.125f, 6*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),"Tourist in Berlin",subtitlesstyle)
							   )
				{
					StopCoroutine("showSubtitles");
			subtitles.Clear();
			subtitles.Push("Reichstag");
			subtitles.Push("Sielestauler");
			subtitles.Push("Brandenburger tor");
			subtitles.Push("Pergamon Museum");
			subtitles.Push("Place a tower on top the buildings that corresponds to:");
					StartCoroutine ("showSubtitles");
				
				}
		if (GUI.Button(new Rect
					   (2*Screen.width/widthscale-Screen.width*0.125f, 9*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),"Sub destroyer",subtitlesstyle)
							   )
				{
					StopCoroutine("showSubtitles");
					subtitles.Clear();
					subtitles.Push("Destroy all subs in the Balic sea");
					StartCoroutine ("showSubtitles");
				
				}

		// From here, each level button leaves the menu through loadlevel with a scene name.
		// Captions and scene names differ; "Chichen Itza", for example, loads "lhasa". The string
		// passed must be a scene name in the build.
		GUI.Label(new Rect(3*Screen.width/widthscale-Screen.width*0.17f, 1*Screen.height/heightscale-Screen.height*0.125f/4, 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2), "Share of rooftiles after 1min:",subtitlesstyle);
		if (GUI.Button(new Rect
					   (4*Screen.width/widthscale-Screen.width*0.125f, 4*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Chicago" ,subtitlesstyle)
							   )
							   
				{
					loadlevel("chicago");
					
				}
		if (GUI.Button(new Rect
					   (4*Screen.width/widthscale-Screen.width*0.125f, 6*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Constantinople" ,subtitlesstyle)
							   )
				{
					loadlevel("constatinople");
					
				}
		if (GUI.Button(new Rect
					   (5*Screen.width/widthscale-Screen.width*0.125f, 6*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Rio de Janiero" ,subtitlesstyle)
							   )
				{
					loadlevel("rio");
					
				}
		if (GUI.Button(new Rect
					   (5*Screen.width/widthscale-Screen.width*0.125f, 7*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Rome" ,subtitlesstyle)
							   )
				{
					loadlevel("rome");
					
				}
		if (GUI.Button(new Rect
					   (4*Screen.width/widthscale-Screen.width*0.125f, 10*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"London" ,subtitlesstyle)
							   )
				{
					loadlevel("london");
					
				}
		if (GUI.Button(new Rect
					   (4*Screen.width/widthscale-Screen.width*0.125f, 9*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Las Vegas" ,subtitlesstyle)
							   )
				{
					
				loadlevel("vegas");

					
				}
		if (GUI.Button(new Rect
					   (4*Screen.width/widthscale-Screen.width*0.125f, 8*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Hong Kong" ,subtitlesstyle)
							   )
				{
					loadlevel("hongkong");
					
				}
		if (GUI.Button(new Rect
					   (4*Screen.width/widthscale-Screen.width*0.125f, 12*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"New York" ,subtitlesstyle)
							   )
				{
					loadlevel("newyork");
					
				}
		if (GUI.Button(new Rect
					   (4*Screen.width/widthscale-Screen.width*0.125f, 3*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Berlin" ,subtitlesstyle)
							   )
				{
					
				loadlevel("berlin");

					
				}
		if (GUI.Button(new Rect
					   (5*Screen.width/widthscale-Screen.width*0.125f, 2*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Stockholm" ,subtitlesstyle)
							   )
				{
					
				loadlevel("stockholm");
				
				}
		if (GUI.Button(new Rect
					   (5*Screen.width/widthscale-Screen.width*0.125f, 3*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"S:t Peterburg" ,subtitlesstyle)
							   )
				{
				loadlevel("stpetersburg");
					
				}
		if (GUI.Button(new Rect
					   (5*Screen.width/widthscale-Screen.width*0.125f, 1*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Shanghai" ,subtitlesstyle)
							   )
				{
					loadlevel("shanghai");
					
				}
		if (GUI.Button(new Rect
					   (4*Screen.width/widthscale-Screen.width*0.125f, 1*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Anchor Wat" ,subtitlesstyle)
							   )
				{
					loadlevel("ankor");
					
				}
		if (GUI.Button(new Rect
					   (5*Screen.width/widthscale-Screen.width*0.125f, 9*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Thera/Santorini/Atlantis" ,subtitlesstyle)
							   )
				{
					loadlevel("thera");
					
				}
		if (GUI.Button(new Rect
					   (5*Screen.width/widthscale-Screen.width*0.125f, 8*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Tenochtitlán" ,subtitlesstyle)
							   )
				{
					loadlevel("aztech");
					
				}
		if (GUI.Button(new Rect
					   (4*Screen.width/widthscale-Screen.width*0.125f, 2*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Ayutthaya" ,subtitlesstyle)
							   )
				{
					loadlevel("ayutthaya");
					
				}
		if (GUI.Button(new Rect
					   (4*Screen.width/widthscale-Screen.width*0.125f, 5*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Chichen Itza" ,subtitlesstyle)
							   )
				{
					loadlevel("lhasa");
					
				}
		if (GUI.Button(new Rect
					   (4*Screen.width/widthscale-Screen.width*0.125f, 7*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Easter Island" ,subtitlesstyle)
							   )
				{
					loadlevel("rapanui");
					
				}
		if (GUI.Button(new Rect
					   (4*Screen.width/widthscale-Screen.width*0.125f, 11*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Macchu Picchu" ,subtitlesstyle)
							   )
				{
					loadlevel("macciopicchu");
					
				}
		if (GUI.Button(new Rect
					   (5*Screen.width/widthscale-Screen.width*0.125f, 4*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Paris" ,subtitlesstyle)
							   )
				{
					loadlevel("paris");
					
				}
		if (GUI.Button(new Rect
					   (5*Screen.width/widthscale-Screen.width*0.125f, 5*Screen.height/heightscale-Screen.height*0.125f/4,
			  4*Screen.width * boxwidthscale /4 ,
			  Screen.height * boxheightscale/2),"Planet Earth" ,subtitlesstyle)
							   )
				{
					loadlevel("earth");
					
				}
				
		// A red "OK" appears beside an achievement button once that achievement's key exists in
		// PlayerPrefs. Only the key's presence matters, so the "Reported" value that
		// uploadLeaderboard writes keeps the mark shown.
		if( PlayerPrefs.HasKey("Aytattya"))
				
				{
					GUI.Label(new Rect
					          (2*Screen.width/widthscale-Screen.width*0.170f, 4*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),"OK", stajl);
					
					}
		if( PlayerPrefs.HasKey("Emorelatourist"))
				
				{
					GUI.Label(new Rect(2*Screen.width/widthscale-Screen.width*0.170f, 8*Screen.height/
					                   heightscale-Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),"OK", stajl);
				
					}
		if( PlayerPrefs.HasKey("FalcondonTourist"))
				
				{
					GUI.Label(new Rect
					          (2*Screen.width/widthscale-Screen.width*0.170f, 7*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),"OK", stajl);
				
					}
		if( PlayerPrefs.HasKey("StarlinTourist"))
				
				{
					GUI.Label(new Rect
					          (2*Screen.width/widthscale-Screen.width*0.170f, 6*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),"OK", stajl);
				
					}
		if( PlayerPrefs.HasKey("BalticSub"))
				
				{
					GUI.Label(new Rect
					          (2*Screen.width/widthscale-Screen.width*0.170f, 9*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),"OK", stajl);
				
					}
		// Best scores are stored in tenths of a percent and shown with one decimal, so a stored
		// 523 reads "52.3%". Each label sits at its level button's row and column, 0.045 of the
		// screen width further left.
		if( PlayerPrefs.HasKey("ChickadeeO"))
				
				{
					GUI.Label(new Rect
					          (4*Screen.width/widthscale-Screen.width*0.170f, 4*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("ChickadeeO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("CondoropleO"))
				
				{
					GUI.Label(new Rect
					          (4*Screen.width/widthscale-Screen.width*0.170f, 6*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("CondoropleO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("RioO"))
				
				{
					GUI.Label(new Rect(5*Screen.width/widthscale-Screen.width*0.170f, 6*Screen.height/
					                   heightscale-Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 ,
					 Screen.height * boxheightscale/2),((PlayerPrefs.GetFloat("RioO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("ParisO"))
				
				{
					GUI.Label(new Rect(5*Screen.width/widthscale-Screen.width*0.170f, 4*Screen.height/
					                   heightscale-Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 ,
					 Screen.height * boxheightscale/2),((PlayerPrefs.GetFloat("ParisO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("PlanetO"))
				
				{
					GUI.Label(new Rect(5*Screen.width/widthscale-Screen.width*0.170f, 5*Screen.height/
					                   heightscale-Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 ,
					 Screen.height * boxheightscale/2),((PlayerPrefs.GetFloat("PlanetO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("EremomelaO"))
				
				{
					GUI.Label(new Rect(5*Screen.width/widthscale-Screen.width*0.170f, 7*Screen.height/
					                   heightscale-Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 ,
					 Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("EremomelaO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("FalcondonO"))
				
				{
					GUI.Label(new Rect(4*Screen.width/widthscale-Screen.width*0.170f, 10*Screen.height/
					                   heightscale-Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 ,
					 Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("FalcondonO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("Las EaglasO"))
				
				{
					GUI.Label(new Rect(4*Screen.width/widthscale-Screen.width*0.170f, 9*Screen.height/
					                   heightscale-Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("Las EaglasO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("SongLarkO"))
				
				{
					GUI.Label(new Rect
					          (4*Screen.width/widthscale-Screen.width*0.170f, 8*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("SongLarkO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("NewlarkO"))
				
				{
					GUI.Label(new Rect
					          (4*Screen.width/widthscale-Screen.width*0.170f, 12*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("NewlarkO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("StarlinO"))
				
				{
					GUI.Label(new Rect
					          (4*Screen.width/widthscale-Screen.width*0.170f, 3*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("StarlinO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("StorkholmO"))
				
				{
					GUI.Label(new Rect(5*Screen.width/widthscale-Screen.width*0.170f, 2*Screen.height/
					                   heightscale-Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 ,
					 Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("StorkholmO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("PeacockO"))
				
				{
					GUI.Label(new Rect(5*Screen.width/widthscale-Screen.width*0.170f, 3*Screen.height/
					                   heightscale-Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 ,
					 Screen.height * boxheightscale/2),((PlayerPrefs.GetFloat("PeacockO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("SwanhaiO"))
				
				{
					GUI.Label(new Rect(5*Screen.width/widthscale-Screen.width*0.170f, 1*Screen.height/
					                   heightscale-Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 ,
					 Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("SwanhaiO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("AnkorO"))
				
				{
					GUI.Label(new Rect
					          (4*Screen.width/widthscale-Screen.width*0.170f, 1*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 ,Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("AnkorO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
				
		if( PlayerPrefs.HasKey("AztecO"))
				
				{
					GUI.Label(new Rect
					          (5*Screen.width/widthscale-Screen.width*0.170f, 8*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("AztecO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("Atlantis puffinO"))
				
				{
					GUI.Label(new Rect
					          (5*Screen.width/widthscale-Screen.width*0.170f, 9*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("Atlantis puffinO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("Ay ya ya hawkO"))
				
				{
					GUI.Label(new Rect
					          (4*Screen.width/widthscale-Screen.width*0.170f, 2*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("Ay ya ya hawkO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("Eagle IslandO"))
				
				{
					GUI.Label(new Rect
					          (4*Screen.width/widthscale-Screen.width*0.170f, 7*Screen.height/heightscale-
					           Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("Eagle IslandO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("LheasantO"))
				
				{
					GUI.Label(new Rect(4*Screen.width/widthscale-Screen.width*0.170f, 5*Screen.height/
					                   heightscale-Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("LheasantO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		if( PlayerPrefs.HasKey("Manchu FinchuO"))
				
				{
					GUI.Label(new Rect(4*Screen.width/widthscale-Screen.width*0.170f, 11*Screen.height/
					                   heightscale-Screen.height*0.125f/4, 
					 4*Screen.width * boxwidthscale /4 , Screen.height * boxheightscale/2),
					          ((PlayerPrefs.GetFloat("Manchu FinchuO")/10.0f).ToString("0.0")+"%"), stajl);
				
					}
		
			}

	}
	/// <summary>
	/// Reports each locally earned achievement as 100% complete to the active social platform.
	/// Whatever the outcome, the callback overwrites the key's value with "Reported"; the key
	/// itself stays, so the next call reports it again.
	/// </summary>
	void uploadLeaderboard(){
		if (PlayerPrefs.HasKey ("BalticSub")) {
			
			Social.ReportProgress ("ACHIEVEMENT_ID_SUB_DESTROYER", 100.0f, (bool success) => {PlayerPrefs.SetString("BalticSub","Reported");});
	
		}
		if (PlayerPrefs.HasKey ("StarlinTourist")) {
			Social.ReportProgress ("ACHIEVEMENT_ID_TOURIST_BERLIN", 100.0f, (bool success) => {PlayerPrefs.SetString("StarlinTourist","Reported");});
		}
		if (PlayerPrefs.HasKey ("FalcondonTourist")) {
			Social.ReportProgress ("ACHIEVEMENT_ID_TOURIST_LONDON", 100.0f, (bool success) => {PlayerPrefs.SetString("FalcondonTourist","Reported");});
		}
		if (PlayerPrefs.HasKey ("Emorelatourist")) {
			Social.ReportProgress ("ACHIEVEMENT_ID_TOURIST_ROME", 100.0f, (bool success) => {PlayerPrefs.SetString("Emorelatourist","Reported");});
		}
		if (PlayerPrefs.HasKey ("Aytattya")) {
			Social.ReportProgress ("ACHIEVEMENT_ID_AYUTTHAYA_PAGODA", 100.0f, (bool success) => {PlayerPrefs.SetString("Aytattya","Reported");});
		}

	
	}
	/// <summary>
	/// Rebuilds the preview model for selectedVehicle. It loads the vehicle's prefab from Resources
	/// and destroys every object tagged "enemy". It then creates the new preview near the old one
	/// and switches off its scripts and gravity so it stays still in the menu.
	/// </summary>
	void displayAvatar(){
		switch (selectedVehicle) {
		case vehicle.Bird:

			avatar = Resources.Load ("crow") as GameObject;
			break;
		case vehicle.Helicopter:

			avatar = Resources.Load ("apache") as GameObject;
			break;
		case vehicle.Drone:

			avatar = Resources.Load ("drone") as GameObject;
			break;
		case vehicle.Spider:

			avatar = Resources.Load ("spider") as GameObject;
			break;
		case vehicle.Balloon:

			avatar = Resources.Load ("balloon") as GameObject;
			// These speeds are written to the prefab asset itself, so later instances made from it
			// in this session get them too. The value is 0.3 instead of 0.1 when the loaded
			// scene's build index is 20.
			avatar.GetComponent<Mover> ().positionInterpolationSpeed = 0.1f;
			if (Application.loadedLevel == 20 ) {
				avatar.GetComponent<Mover> ().positionInterpolationSpeed = 0.3f;
			}
			break;
		case vehicle.Global_Hawk:

			avatar = Resources.Load ("globalhawk") as GameObject;
			avatar.GetComponent<Mover> ().positionInterpolationSpeed = 0.1f;
			if (Application.loadedLevel == 20 ) {
				avatar.GetComponent<Mover> ().positionInterpolationSpeed = 0.3f;
			}			break;
		case vehicle.Jetman:

			avatar = Resources.Load ("jetman") as GameObject;
			avatar.GetComponent<Mover> ().positionInterpolationSpeed = 0.1f;
			if (Application.loadedLevel == 20 ) {
				avatar.GetComponent<Mover> ().positionInterpolationSpeed = 0.3f;
			}
			break;
		default:

			avatar = Resources.Load ("drone") as GameObject;
			break;
		}


		// Destroy takes effect only at the end of the frame, so publicEnemy's transform can still
		// be read below even when the old preview is among these objects.
		GameObject[] enemiesInScene=GameObject.FindGameObjectsWithTag("enemy");
		foreach(GameObject enemy in enemiesInScene){
			Destroy(enemy);
		}
		switch (selectedVehicle) {
		case vehicle.Jetman:

			// Jetman and Balloon keep the old preview's x with a fixed y and z; the other vehicles
			// get fixed points. Every case keeps the old rotation. The AudioSource is switched off
			// for Jetman, Helicopter, Global_Hawk and Drone.
			publicEnemy = Instantiate (avatar, new Vector3 (publicEnemy.transform.position.x, -31.11f, -63.0f), publicEnemy.transform.rotation) as GameObject;
			publicEnemy.GetComponent<AudioSource>().enabled=false;
			break;
		case vehicle.Balloon:

			publicEnemy = Instantiate (avatar, new Vector3 (publicEnemy.transform.position.x, -31.11f, -63.0f), publicEnemy.transform.rotation) as GameObject;
			break;
		case vehicle.Helicopter:
			
			publicEnemy = Instantiate (avatar, new Vector3 (-17.19f,-7.28f,-61.8f), publicEnemy.transform.rotation) as GameObject;
			publicEnemy.GetComponent<AudioSource>().enabled=false;
			break;
		case vehicle.Spider:
			
			publicEnemy = Instantiate (avatar, new Vector3 (-7.90f,16.8f,-66.7f), publicEnemy.transform.rotation) as GameObject;
			break;
		case vehicle.Global_Hawk:
			
			publicEnemy = Instantiate (avatar, new Vector3 (-1.9f,16.8f,-66.7f), publicEnemy.transform.rotation) as GameObject;
			publicEnemy.GetComponent<AudioSource>().enabled=false;
			break;
		case vehicle.Drone:
			
			publicEnemy = Instantiate (avatar, new Vector3 (-1.9f,16.8f,-66.7f), publicEnemy.transform.rotation) as GameObject;
			publicEnemy.GetComponent<AudioSource>().enabled=false;
			break;
		default:

			publicEnemy = Instantiate (avatar, publicEnemy.transform.position, publicEnemy.transform.rotation) as GameObject;
			break;
		}

		// With its enemy and Mover scripts disabled and gravity off, the preview neither runs
		// enemy behaviour nor falls.
		publicEnemy.GetComponent<enemy> ().enabled = false;
		publicEnemy.GetComponent<Mover> ().enabled = false;
		publicEnemy.GetComponent<Rigidbody> ().useGravity = false;
	}

	// Rectangle/buttons 
	Rect labelRect;
	/// <summary>
	/// Sized once in Start from the screen dimensions.
	/// </summary>
	Rect acceptButtonRect;
	Rect declineButtonRect;
}
