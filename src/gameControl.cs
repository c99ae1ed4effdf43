/*
 * Runs one round of a tile-colouring game in a Unity scene. Awake reads the player's settings from
 * PlayerPrefs, numbers the tiles tagged "tak", picks sky, fog and water, and spawns rival
 * colourers; Start then builds the id-indexed tile list and the per-colour tile counts. Tile
 * ownership flows through changeTileColor and updateColorList into playerColorCount. The
 * name-started coroutines read those counts to refill ammo, run the countdown, record a one-minute
 * highscore and end the round through displayWinWindow, after which OnGUI draws the game-over
 * table and its menu and restart controls. In multiplayer, public handlers take string-array
 * messages from peers and answer through the MultiplayerSender that OnLevelWasLoaded creates, and
 * colours are keyed by their ToString text throughout.
 */
using UnityEngine;
using System.Collections; 
using System.Collections.Generic; 
using System.Linq; 

public class gameControl : MonoBehaviour
{

	/// <summary>
	/// Backs the coloured boxes in the game-over table; its background is set to the shared 1x1
	/// texture before each box is drawn.
	/// </summary>
	private GUIStyle style = new GUIStyle();
	private GUIStyle whitestyle = new GUIStyle();
	/// <summary>
	/// Red, 30-point, centred style for the timer, ammo and percentages; slajaBig is the 50-point
	/// bold title, whitestyle draws player names, and redBack is the ammo style used while blink is
	/// set.
	/// </summary>
	private GUIStyle slaja = new GUIStyle(); 
	private GUIStyle slajaBig = new GUIStyle(); 
	private GUIStyle redBack = new GUIStyle(); 
	public Transform vulcano; 
	/// <summary>
	/// Cannonball ammo; distributeEnergy adds one per tick and copies the number into strAmmo for
	/// OnGUI.
	/// </summary>
	public int availableBalls = 10;
	/// <summary>
	/// Seconds between ammo refills; changeTileColor derives it from the player's share of property
	/// value, and distributeEnergy pulls it back between 0.1 and 0.9 before each wait.
	/// </summary>
	public float ballRegenerationSpeed = 1;
	private GameObject player;
	private PlayerSpawnController playerSpawnCTRL;
	private GameObject randPlayerSpawn;
	/// <summary>
	/// Prefab for rivals; Awake picks it from the vehicle setting, and createMultiplayerEnemy
	/// replaces it with each peer's model.
	/// </summary>
	public GameObject enemy;
	public GameObject nightEnemy;  
	/// <summary>
	/// Every rival spawned by this script, kept so the game-over code can stop and deactivate them.
	/// </summary>
	private List<GameObject> enemies;
	/// <summary>
	/// Objects tagged PlayerSpawn; single-player rivals spawn at random ones and take a random one
	/// as their first target.
	/// </summary>
	private GameObject[] priorityTargets; 
	/// <summary>
	/// Colours in play, with the player's colour first; the single-player win check and the
	/// game-over table walk this list.
	/// </summary>
	public List<Color> playerColors;
	private int[] countColors;
	/// <summary>
	/// Level bounds, copied into each single-player rival.
	/// </summary>
	public float minX, maxX, minZ, maxZ; 
	private bool firstAchievement = true; 
	private Transform oppo; 
	public GameObject pieChart; 
	/// <summary>
	/// Tile count per owner, keyed by colour text, with empty tiles counted under the Color.clear
	/// key. countRooftiles rebuilds it whole, and updateColorList adjusts it one tile at a time.
	/// </summary>
	public Dictionary<string, int> playerColorCount;
	private TextMesh textMeshComponent, timeTextMeshComponent;
	public Material Nightmaterial;
	/// <summary>
	/// A tile count, not a percent: Awake turns the stored percent into tiles, and setEnviroment
	/// receives that same count from the host.
	/// </summary>
	public int winPercentage;
	public bool preferredMissileButton;
	public bool night;
	public bool lowres;
	public bool mousecontrol; 
	public Material emptyColor;
	private string playername;
	/// <summary>
	/// Number of tagged tiles found in Awake, counted before any lowres removal; every share in the
	/// single-player table is of this number.
	/// </summary>
	public int totalTiles;
	public bool winWindow; 
	public bool winWindowMultiplayer;  
	private Color playerCol;
	/// <summary>
	/// Seconds left in the round; Countdown decrements it once a second.
	/// </summary>
	public int winTime;
	private string message;
	private string strBuyMessage = string.Empty;
	public bool activeVulcano;
	public Texture2D texture;
	/// <summary>
	/// Maps a colour's text or a participant id to the colour, so a network message that names a
	/// participant can be turned into a tile colour.
	/// </summary>
	public Dictionary<string, Color> multiplayercolor = new Dictionary<string, Color>(); 
	/// <summary>
	/// Rival objects created for peers, keyed by participant id; a repeated id is ignored by
	/// createMultiplayerEnemy.
	/// </summary>
	public Dictionary<string, GameObject> multiplayerObjects = new Dictionary<string, GameObject>(); 
	public GameObject Cannonballprefab; 
	private string strAmmo, strTime; 
	public Font fon; 
	private bool displayTimer; 
	/// <summary>
	/// Color.clear; its text is the shared key for empty tiles in every dictionary.
	/// </summary>
	private Color transparentColor; 
	public bool pie; 
	public bool fillWithCars, smallCars; 
	/// <summary>
	/// Sum of tile values the player owns and of all counted tiles; their ratio sets
	/// ballRegenerationSpeed.
	/// </summary>
	public int propertyValue, totalPropertyValue; 
	public bool gametypemultiplayer; 
	/// <summary>
	/// 95 percent of the tiles as a count, worked out in Awake: 200 tiles gives 190.
	/// </summary>
	public int achivePercentage; 
	private bool multiplayer; 

	private Texture2D backgrundtexture; 
	/// <summary>
	/// Final scores for the multiplayer table, keyed by colour text for the local player and for
	/// empty tiles, and by participant id for scores sent by peers.
	/// </summary>
	private Dictionary<string, int> multiplayerScore = new Dictionary<string, int>();
	/// <summary>
	/// Material colour of unowned tiles; tiles showing it are counted under the empty key.
	/// </summary>
	private Color emptytileColor; 
	private CharacterController controller;
	private Transform _cameraTransform;
	private bool keyMiddleDown;
	private Ray rayb;
	private Camera _cameraMain; 
	/// <summary>
	/// Camera height limits copied from mouseTouch in Start and used by goUp and goDown in the
	/// game-over view.
	/// </summary>
	private float cameraHeigtMax, cameraHeigtMin; 
	/// <summary>
	/// OnGUI layout factors: horizontal positions are multiples of Screen.width/5, rows are
	/// Screen.height/12 apart, and boxes are sized from 0.15 of the screen height.
	/// </summary>
	private float boxwidthscale = 0.15f;
	private float boxheightscale = 0.15f;
	private float widthscale = 5;
	private float heightscale = 12;
	/// <summary>
	/// Display names keyed by colour text or participant id, filled by getNames and drawn beside
	/// the multiplayer scores.
	/// </summary>
	private Dictionary<string, string> multiplayerNames = new Dictionary<string, string>();
	private Material dayBox1, dayBox2, dayBox3;
	public bool simpleGraphics;
	public bool blink;
	/// <summary>
	/// Tiles indexed by their tile id, numbered in Awake and inserted in Start; network messages
	/// refer to tiles by this index.
	/// </summary>
	private List<GameObject> rooftiles;
	private MultiplayerSender multiplayerManager;
	private bool bAltic;
	private string myid;
	/// <summary>
	/// Set once the master's empty-tile count arrives, so displayWinWindow keeps that count instead
	/// of this device's own.
	/// </summary>
	private bool bGotEmptyTiles; 
	
	
	private bool bIsWinner;
	private GameObject adObject;

	private bool isEarth; 
	private string wwa;
	/// <summary>
	/// Owners sorted by score, rebuilt on each OnGUI pass while a game-over table is shown.
	/// </summary>
	private IOrderedEnumerable<KeyValuePair<string, int>> sortedDict;
	private bool requestLevelChange;
	/// <summary>
	/// Lets the game-over table deactivate the rivals only on its first frame.
	/// </summary>
	private bool enimesRemoved;
	private int ibutti;
	private GameObject g;
	
	/// <summary>
	/// Reads every setting and builds the scene before Start; Start and the coroutines launched at
	/// the end use the values stored here.
	/// </summary>
	void  Awake(){ 

		// Scene index 20 sets isEarth, which turns off fog and water, widens the camera limits and
		// gives rivals sphereGravity.
		if(Application.loadedLevel == 20 ){ 
			isEarth = true;  
		}

		// Boolean settings are stored as the strings "True" and "False"; any other value leaves
		// the inspector default in place.
		string strSimpleGraphics = PlayerPrefs.GetString("simpleGraphics");
		_cameraMain = GameObject.FindWithTag("MainCamera").camera; 
		
		if(strSimpleGraphics == "True" ){ 
			simpleGraphics = true; 
		}
		string strMultiplayer = PlayerPrefs.GetString("multiplayer"); 
		if(strMultiplayer == "True"){ 
			gametypemultiplayer = true; 
		}
		// Marks this level as accepting a level change; Start hides the wayout objects when it is
		// not set.
		if(gametypemultiplayer){ 
			levelManager.getInstance().setAcceptLevelChange(); 
		}
		Nightmaterial = Resources.Load("nightsky") as Material;
		dayBox1 = Resources.Load("daysky") as Material;
		// One random value picks both the night and the day skybox, so the two choices are paired
		// by index.
		int random = Random.Range(0,3); 
		switch(random){ 
		case 0: 
			Nightmaterial = Resources.Load("Dawndusk") as Material;
			break;
		case 1: 
			Nightmaterial = Resources.Load("Eerie") as Material;
			break;
		case 2: 
			Nightmaterial = Resources.Load("MoonShine") as Material;
			break;
		case 3: 
			Nightmaterial = Resources.Load("StarryNight") as Material;
			break;
		default: 
			break;
		}

		switch(random){ 
		case 0:
			dayBox1 = Resources.Load("Overcast1") as Material;
			break;
		case 1: 
			dayBox1 = Resources.Load("Overcast2") as Material; 
			break;
		case 2: 
			dayBox1 = Resources.Load("Sunny1") as Material;
			break;
		case 3: 
			dayBox1 = Resources.Load("Sunny2") as Material; 
			break;
		default: 
			break;
		}

		
		Screen.autorotateToPortrait = true; 
		Screen.autorotateToPortraitUpsideDown = true ;  
		Screen.orientation = ScreenOrientation.AutoRotation;
		pieChart = GameObject.FindWithTag ("pie");
		player = GameObject.FindWithTag ("Player");
		// A local array that shadows the field, which Start fills later. Ids start at 0 and follow
		// the order FindGameObjectsWithTag returns.
		GameObject[] rooftiles = GameObject.FindGameObjectsWithTag("tak");
		int id=0; 
		foreach (GameObject al in rooftiles)
		{ 
			al.GetComponent<tile>().id = id; 
			id++; 
		}
		totalTiles = rooftiles.Length; 
		
		playerSpawnCTRL = GameObject.FindGameObjectWithTag("PlayerSpawnCTRL").GetComponent<PlayerSpawnController>();
		playerColorCount = new Dictionary<string, int>();
		playerColors = new List<Color>();
		priorityTargets = GameObject.FindGameObjectsWithTag("PlayerSpawn");
		// The empty tile colour is read here so it can be handed to each rival below.
		Color emptyColorc = emptyColor.color;
		// A 1x1 texture, recoloured for every box of the game-over table.
		texture = new Texture2D (1, 1, TextureFormat.ARGB32, false);  

		//my color
		playerCol = new Color(); 
		playerCol.a = 1; 
		// The player's colour is built from the stored r, g and b values with full alpha, and it
		// is added first to playerColors.
		playerCol.r = PlayerPrefs.GetFloat("r"); 
		playerCol.g = PlayerPrefs.GetFloat("g");
		playerCol.b = PlayerPrefs.GetFloat("b");
		playerColors.Add(playerCol);



		// Settings are read as floats and truncated to int.
		winTime = (int)PlayerPrefs.GetFloat("winTime");
		int perc = (int)PlayerPrefs.GetFloat("winPercentage");
		// Converts the percent into a tile count with integer arithmetic: 200 tiles at 40 gives
		// 80, and a colour wins once it holds more than that.
		winPercentage = (totalTiles*perc/100);
		achivePercentage = (totalTiles*95/100); 
		int enemyCount = (int)PlayerPrefs.GetFloat("enemies");
		string strLowres = PlayerPrefs.GetString("lowres");
		if ( strLowres == "True"){ 
			lowres = true; 
		}
		if( strLowres == "False"){ 
			lowres = false; 
		}
		
		string strNight = PlayerPrefs.GetString("night");
		if ( strNight == "True"){ 
			night = true; 
		}
		if( strNight == "False"){ 
			night = false; 
		}
		pie = false;
		
		string strMouseControl = PlayerPrefs.GetString("mousecontrol");
		if ( strMouseControl == "True"){ 
			mousecontrol = true; 
		}
		
		if( strMouseControl == "False"){ 
			mousecontrol = false; 
		}
		
		// The chosen vehicle decides the rivals' model; an unknown or missing value falls back to
		// the drone.
		string vehicletype = PlayerPrefs.GetString ("vehicle");
		switch (vehicletype) {
		case "Bird":
			enemy = Resources.Load ("crow") as GameObject;
			break;
		case "Helicopter":
			enemy = Resources.Load ("apache") as GameObject;
			break;
		case "Drone":
			enemy = Resources.Load ("drone") as GameObject;
			break;
		case "Spider":
			enemy = Resources.Load ("spider") as GameObject;
			break;
		case "Balloon":
			enemy = Resources.Load ("balloon") as GameObject;
			// These three models get a position interpolation speed of 0.1, raised to 0.3 on scene
			// 20; the value is set on the loaded prefab, so every copy made from it starts with
			// it.
			enemy.GetComponent<Mover>().positionInterpolationSpeed = 0.1f;
			if(Application.loadedLevel == 20){ 
				enemy.GetComponent<Mover>().positionInterpolationSpeed = 0.3f;
			}
			break;
		case "Global_Hawk":
			enemy = Resources.Load ("globalhawk") as GameObject;
			enemy.GetComponent<Mover>().positionInterpolationSpeed = 0.1f;
			if(Application.loadedLevel == 20){ 
				enemy.GetComponent<Mover>().positionInterpolationSpeed = 0.3f;
			}
			break;
		case "Jetman":
			enemy = Resources.Load ("jetman") as GameObject;
			enemy.GetComponent<Mover>().positionInterpolationSpeed = 0.1f;
			if(Application.loadedLevel == 20){ 
				enemy.GetComponent<Mover>().positionInterpolationSpeed = 0.3f;
			}
			break;
		default:
			enemy = Resources.Load ("drone") as GameObject;
			break;
		}

		// A time limit outside 60 to 1560 s resets the round to defaults: daytime, all tiles kept,
		// a 60 s limit and 33 percent of tiles, for example 66 of 200.
		if(60 > winTime || winTime > 1560){ 
			lowres = false; 
			night = false; 
			winPercentage = totalTiles*33/100; 
			winTime =60; 
		}
		
		if(smallCars){ 
			player.GetComponent<mouseTouch>().smallCars = true; 
		}
		
		// Change skybox/daycolor/fog 
		GameObject sun = GameObject.FindGameObjectWithTag("sun"); 
		// Sun intensity, fog start and fog end are randomised for each round, with linear fog
		// between the two distances.
		sun.light.intensity = Random.Range(0.25f,0.45f); 
		RenderSettings.fogMode = FogMode.Linear; 
		RenderSettings.fog = true; 
		RenderSettings.fogEndDistance = Random.Range(1400,1900); 
		RenderSettings.fogStartDistance = Random.Range(500,700); 
		
		if(isEarth){ 
			RenderSettings.fog = false;
			dayBox1  = Resources.Load("MoonShine") as Material;
		}
		
		GameObject bearp = GameObject.FindGameObjectWithTag("kamel"); 
		bearp.SetActive(false); 
		
		
		// The day sky is set first, and setNight replaces it when night is set.
		RenderSettings.skybox = dayBox1;
		_cameraMain.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
		if(night){ 
			setNight(simpleGraphics); 
		}
		
		
		// Without simpleGraphics, the tagged water is swapped for a daywaterfine copy placed and
		// scaled like it, and the original is hidden; on scene 20 the copy is hidden too.
		if(!simpleGraphics){    
			
			GameObject waterDay = Resources.Load("daywaterfine") as GameObject; 
			GameObject water1 = GameObject.FindGameObjectWithTag("water");	
			if(water1 != null){ 
				GameObject prefabInstance1 = Instantiate(waterDay, water1.transform.position, water1.transform.localRotation)as GameObject;
				prefabInstance1.transform.position = water1.transform.position;
				prefabInstance1.transform.localScale = water1.transform.localScale; 
				water1.SetActive(false);
				if(isEarth){
					prefabInstance1.SetActive(false);
				}
			}
		}

		if(isEarth){ 
			GameObject peach = GameObject.FindGameObjectWithTag("water"); 
			if(peach != null){
				peach.SetActive(false); 
			}
		}

		
		// remove random rooftiles for lowres type 
		if ( lowres && !gametypemultiplayer) { 
			// In single-player lowres rounds each tile has a one-in-three chance of being
			// destroyed, since Range(0,3) returns 0, 1 or 2; totalTiles was counted before this.
			foreach (GameObject al in rooftiles) {
				if(Random.Range(0,3) == 2){
					Destroy(al); 
				}
			}
		}
		
		// With mouse control every NDDJoystick on the player is switched off; displayWinWindow
		// turns them back on only when mouse control is off.
		player.GetComponent<mouseTouch>().isMouseControlled = mousecontrol;
		
		if(mousecontrol == true){ 
			NDDJoystick[] njd = player.GetComponents<NDDJoystick>();    
			foreach (NDDJoystick joy in njd){ 
				joy.enabled = false; 
			}
		}

		// The player camera sees to 2000 units with a 24 degree field of view, or 3000 units and
		// 25 degrees on scene 20.
		player.GetComponentInChildren<Camera>().farClipPlane = 2000;
		player.GetComponentInChildren<Camera>().fieldOfView = 24;  

		if(isEarth){ 
			player.GetComponentInChildren<Camera>().farClipPlane = 3000;
			player.GetComponentInChildren<Camera>().fieldOfView = 25;  
		}
		
		countColors = new int[10];
		
		enemies = new List<GameObject>();
		
		// make some random enemies
		
		if(!gametypemultiplayer){ 
			
			// The loop runs with <=, so enemyCount + 1 rivals are made, and a setting of 3 spawns
			// 4. Multiplayer rounds spawn none here; peers' rivals come from
			// createMultiplayerEnemy.
			for( int i=0;i<=enemyCount; i++) {
				
				Color myColor = new Color(0,0,0,1); 
				
				// get random colors
				
				myColor.a = 1; 
				// Integer Random.Range gives 0 to 9999998, so each channel lies in [0, 1).
				myColor.r = Random.Range(0,9999999)/10000000.0f;
				myColor.g = Random.Range(0,9999999)/10000000.0f;
				myColor.b = Random.Range(0,9999999)/10000000.0f; 
				
				playerColors.Add(myColor);
				
				// Three independent random PlayerSpawn points are drawn: one for the instance, one
				// for its enemy component's position and one as its first target.
				GameObject tt = Instantiate(enemy, priorityTargets[Random.Range(0,priorityTargets.Length)].transform.position, new Quaternion())as GameObject;
				enemies.Add(tt);
				tt.GetComponent<enemy>().emptytileColor= emptyColorc;
				tt.GetComponent<Mover>().emptytileColor = emptyColorc; 
				
				tt.GetComponent<enemy>().gamerColor = myColor;
				tt.GetComponent<enemy>().night = night;
				tt.GetComponentInChildren<enemy>().transform.position = priorityTargets[Random.Range(0,priorityTargets.Length)].transform.position; 
				tt.GetComponentInChildren<enemy>().target = priorityTargets[Random.Range(0,priorityTargets.Length)].transform;
				tt.GetComponentInChildren<enemy>().maxX = maxX;
				tt.GetComponentInChildren<enemy>().minX = minX; 
				tt.GetComponentInChildren<enemy>().maxZ = maxZ;
				tt.GetComponentInChildren<enemy>().minZ = minZ;
				// On scene 20 rivals may rotate and get sphereGravity.
				if(isEarth){ 
					tt.rigidbody.freezeRotation = false; 
					tt.AddComponent(typeof(sphereGravity));
				}
			}
			
		}else{ 
			
		}
		
		// Started by name because displayWinWindow stops them with StopCoroutine(string), which
		// only stops coroutines started that way.
		StartCoroutine( "distributeEnergy" );
		StartCoroutine( "uppdateRooftiles");
		StartCoroutine( "oneMinuteAchievement"); 
		
		// After the reset above, winTime lies between 60 and 1560, so the timer shows and counts
		// down only for limits under 1440 s; longer limits never end the round by time.
		if(winTime < 1440 && winTime > 22){
			StartCoroutine("Countdown"); 
			displayTimer = true; 
		}else{ 
			displayTimer = false; 
		}
		
		// Each object tagged Parkering gets 0 to 3 scrap cars. Each car is scattered up to 50
		// units away horizontally, kept at the parking spot's height, and given a random colour.
		if(fillWithCars){ 
			GameObject[] parkering = GameObject.FindGameObjectsWithTag("Parkering");
			foreach(GameObject gg in parkering){ 
				
				int rands = Random.Range(0,4); 
				for(int i = 0; i<rands; i++){ 
					GameObject prefabInstance = Instantiate(Resources.Load("Skrotbil"), gg.transform.position, gg.transform.rotation)as GameObject;
					Color myColor = new Color(0,0,0,1); 
					myColor.r = Random.Range(0,9999999)/10000000.0f;
					myColor.g = Random.Range(0,9999999)/10000000.0f;
					myColor.b = Random.Range(0,9999999)/10000000.0f; 
					myColor.a = 1; 
					if(smallCars){ 
						prefabInstance.transform.localScale = new Vector3(1,1,1);   
					}
					
					prefabInstance.transform.position = prefabInstance.transform.position + Random.insideUnitSphere*50;
					
					prefabInstance.transform.position = new Vector3(prefabInstance.transform.position.x, gg.transform.position.y, prefabInstance.transform.position.z );
					prefabInstance.renderer.material.color = myColor; 
					
				}
				
			}
		}
		
		if(bAltic && enemy.name == "sub"){ 
			player.transform.position = new Vector3(player.transform.position.x, 0f, player.transform.position.z); 
		}
	}
	
	/// <summary>
	/// Sends the host's night flag as 0 or 1, the time limit, the win tile count and the scene
	/// index; starenviro calls it one second after Start on the master.
	/// </summary>
	public void sendEnviroment(){ 
		int night_ = 0;
		if(night){ 
			night_ = 1; 
		}
		multiplayerManager.broadcastEnviroment(night_, winTime, winPercentage, Application.loadedLevel); 
	}
	
	/// <summary>
	/// msg is [night flag, winTime, win tile count, scene index]. A flag of "1" or "0" switches the
	/// sky, and anything else keeps it. int.Parse throws on a malformed number before the sky
	/// changes.
	/// </summary>
	public void setEnviroment(string[] msg){ 
		string nigh = msg[0] ; 
		int levels = int.Parse(msg[3]); 
		winTime = int.Parse(msg[1]); 
		winPercentage = int.Parse (msg[2]); 
		if(nigh == "1"){ 
			setNight(simpleGraphics); 
		}
		if(nigh == "0"){ 
			setDay(simpleGraphics); 
		}
	}
	
	/// <summary>
	/// Switches sky, sun and water to night; the parameter shadows the field of the same name. On
	/// scene 20 the object tagged marken gets the night world material, and StarryNight replaces
	/// the night skybox.
	/// </summary>
	public void setNight(bool simpleGraphics){ 
		
		if(isEarth){ 
			GameObject latv_marken = GameObject.FindGameObjectWithTag("marken"); 
			latv_marken.GetComponent<MeshRenderer>().material =  Resources.Load("WorldatNight") as Material;
			Nightmaterial = Resources.Load("StarryNight") as Material;
		}

		RenderSettings.skybox = Nightmaterial;
		// Any tagged water first gets the simple night material; without simpleGraphics it is then
		// replaced by a nightwaterfine copy with the same placement and scale, and hidden.
		GameObject water = GameObject.FindGameObjectWithTag("water"); 
		if(water){
			water.GetComponent<MeshRenderer>().material = Resources.Load("Nighttime Simple Water") as Material;
		}
		// Tells mouseTouch it is night.
		player.GetComponent<mouseTouch>().night = true; 
		GameObject sun = GameObject.FindGameObjectWithTag("sun"); 
		sun.light.color = Color.cyan ; 
		sun.light.intensity = Random.Range(0.15f,0.25f); 
		if(!simpleGraphics){ 
			//add nightwater 
			
			bool changeWater = true;
			
			if(changeWater && water){ 
				GameObject waterDay = Resources.Load("nightwaterfine") as GameObject; 
				GameObject prefabInstance1 = Instantiate(waterDay, water.transform.position, water.transform.localRotation)as GameObject;
				prefabInstance1.transform.position = water.transform.position;
				prefabInstance1.transform.localScale = water.transform.localScale; 
				
				water.SetActive(false);
			}
			
		}
		
	}
	
	/// <summary>
	/// Mirror of setNight. It restores the day skybox, except on scene 20, where the marken object
	/// gets its day material and the sky stays StarryNight. It then sets white sunlight with
	/// intensity 0.25 to 0.45 and day water.
	/// </summary>
	public void setDay(bool simpleGraphics){ 
		if(!isEarth){
			RenderSettings.skybox = dayBox1;
		}

		if(isEarth){ 
			GameObject world_earth = GameObject.FindGameObjectWithTag("marken"); 
			world_earth.GetComponent<MeshRenderer>().material =  Resources.Load("world") as Material;
			RenderSettings.skybox = Resources.Load("StarryNight") as Material;
		}

		GameObject water = GameObject.FindGameObjectWithTag("water"); 
		if(water){ 
			water.GetComponent<MeshRenderer>().material = Resources.Load("Daytime Simple Water") as Material;
		}
		player.GetComponent<mouseTouch>().night =false; 
		GameObject sun = GameObject.FindGameObjectWithTag("sun"); 
		sun.light.color = Color.white ; 
		sun.light.intensity = Random.Range(0.25f,0.45f); 
		if(!simpleGraphics){ 
			//add daywater 
			
			bool changeWater = true;
			
			if(changeWater && water){ 
				GameObject waterDay = Resources.Load("daywaterfine") as GameObject; 
				GameObject prefabInstance1 = Instantiate(waterDay, water.transform.position, water.transform.localRotation)as GameObject;
				prefabInstance1.transform.position = water.transform.position;
				prefabInstance1.transform.localScale = water.transform.localScale; 
				water.SetActive(false);
			}
		}
		
	}
	/// <summary>
	/// The index is the tile id; ElementAt throws when it is out of range, so network handlers
	/// check isTileIndex first.
	/// </summary>
	public GameObject getTile(int i){
		return(rooftiles.ElementAt(i)); 
	}
	
	/// <summary>
	/// Recolours tile g to c and keeps the counts and ammo regeneration in step. Nothing happens
	/// for a null g, for a tile already showing c (compared as text), or for a tile whose
	/// propertyValue is zero or less; Start raises zero values to 1.
	/// </summary>
	public void changeTileColor(GameObject g, Color c){ 
		if(g != null){ 
			if (g.renderer.material.color.ToString() != c.ToString()){
				// col[0] holds the new owner's colour text and col[1] the previous owner's, the
				// pair updateColorList expects.
				string[] col = new string[2];
				col[0] = c.ToString();
				try { 
					col[1] = g.GetComponent<tile>().controlledBy;
				} catch ( UnityException ex){ 
					Debug.Log (ex.Message);
				}
				
				// An unowned tile counts as owned by Color.clear, the empty-tile key.
				if(g.GetComponent<tile>().controlledBy == string.Empty || col[1] == string.Empty){ 
					col[1] = Color.clear.ToString(); 
				}

				if(g.GetComponent<tile>().propertyValue > 0){
					// Losing a tile subtracts its value from the player's property, and gaining
					// one adds it. The speed is 0.9 minus the owned share, so owning 30 of 100
					// value gives a 0.6 s refill.
					if(col[1] == playerCol.ToString()){ 
						propertyValue = propertyValue - g.GetComponent<tile>().propertyValue; 
						ballRegenerationSpeed = 0.9f - ((float)propertyValue/(float)totalPropertyValue);
					}
					if(col[0] == playerCol.ToString()){ 
						propertyValue = propertyValue + g.GetComponent<tile>().propertyValue; 
						ballRegenerationSpeed = 0.9f - ((float)propertyValue/(float)totalPropertyValue);
					}
					// The counts must be updated before the tile's owner changes, because col[1]
					// holds the previous owner.
					updateColorList(col); 
					g.renderer.material.color = c;
					g.GetComponent<tile>().controlledBy = c.ToString();
				}
			}
		}
	}
	
	/// <summary>
	/// Starts countRooftiles by name; it runs up to its yield inside StartCoroutine, so the counts
	/// are already fresh when this returns.
	/// </summary>
	public void countrooftiles(){ 
		StartCoroutine( "countRooftiles" );
	}
	
	// Use this for initialization
	void Start () {
		
		// Closes and destroys every object tagged ad before play starts.
		GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
		foreach(GameObject g in tmpads){ 
			g.GetComponent<adController>().closeAds(); 
			Destroy(g);
		}

		// Gives mouseTouch the player's colour and copies its camera height limits for the
		// game-over camera controls.
		player.GetComponent<mouseTouch>().gamerColor = playerCol; 
		cameraHeigtMax = player.GetComponent<mouseTouch>().cameraHeigtMax; 
		cameraHeigtMin = player.GetComponent<mouseTouch>().cameraHeigtMin; 
		_cameraTransform = Camera.main.gameObject.transform;
		controller = player.GetComponent<CharacterController>();

		Cannonballprefab = Resources.Load ("Cannonball") as GameObject; 

		slaja.fontSize = 30;
		slaja.font = fon; 
		slaja.normal.textColor = Color.red;
		slaja.alignment = TextAnchor.MiddleCenter;

		

		whitestyle.fontSize = 30;
		whitestyle.font = fon; 
		whitestyle.normal.textColor = Color.white;
		whitestyle.alignment = TextAnchor.MiddleCenter;

		
		slajaBig.fontSize = 50; 
		slajaBig.font = fon; 
		slajaBig.fontStyle = FontStyle.Bold; 
		slajaBig.normal.textColor = Color.red;
		slajaBig.alignment = TextAnchor.MiddleCenter;


		redBack.fontSize = 30; 
		redBack.font = fon;  
		redBack.normal.textColor = Color.white; 
		redBack.normal.background = backgrundtexture;
		redBack.alignment = TextAnchor.MiddleCenter;



		transparentColor = Color.clear; 
		emptytileColor = emptyColor.color;
		 
		rooftiles = new List<GameObject>(); 
		GameObject[] rt = GameObject.FindGameObjectsWithTag("tak");
		
		// Wayout objects are hidden unless levelManager accepts a level change, which Awake sets
		// in multiplayer.
		if (!levelManager.getInstance().getAcceptLevelChange()) { 
			GameObject[] wayouts = GameObject.FindGameObjectsWithTag("wayout"); 
			foreach(GameObject wo in wayouts){ 
				wo.SetActive(false); 
			}
		}
		// A propertyValue of 0 becomes 1, so changeTileColor, which ignores valueless tiles, also
		// handles these. Insert at the tile id rebuilds the numbering from Awake; it needs each id
		// to be no larger than the list's current count, which holds when tiles arrive in the
		// order they were numbered.
		foreach(GameObject gg in rt) { 
			// if no value set a value of 1 i.e None 
			if(gg.gameObject.GetComponent<tile>().propertyValue == 0){ 
				gg.gameObject.GetComponent<tile>().propertyValue = 1; 
			}	
			rooftiles.Insert(gg.GetComponent<tile>().id, gg); 
		}
		
		// Builds playerColorCount from the tile colours before the multiplayer keys are added
		// below.
		countrooftiles (); 

		// Multiplayer setup resets the peer maps, then seeds the empty and player colours with
		// zero counts and zero scores.
		if(gametypemultiplayer){ // clear multiplayer objects 
			multiplayerObjects = new Dictionary<string, GameObject>();
			multiplayercolor = new Dictionary<string, Color>();
			// multiplayerManager is created in OnLevelWasLoaded.
			myid = multiplayerManager.myid; 
			multiplayercolor.Add(transparentColor.ToString(), transparentColor);
			multiplayercolor.Add(playerCol.ToString(), playerCol); 
			playerColorCount.Add(playerCol.ToString(), 0); 
			if(!playerColorCount.ContainsKey(transparentColor.ToString())){
				playerColorCount.Add(transparentColor.ToString(), 0);
			}
			
			multiplayerScore.Add(transparentColor.ToString(), 0); 
			multiplayerScore.Add(playerCol.ToString(), 0); 
			
			// Only the master sends the environment, one second later through starenviro.
			bool master = levelManager.getInstance().getMaster();
			if(master){ 
				StartCoroutine("starenviro"); 
			}
		}
		emptytileColor = emptyColor.color; 
	}

	/// <summary>
	/// ids alternates key and display name, as in [key0, name0, key1, name1]. A key of "Self"
	/// becomes the player's colour text, which also changes the caller's array. A repeated key
	/// keeps its first name.
	/// </summary>
	private void getNames(string[] ids){ 
		multiplayerNames.Clear(); 
		for(int i=0; i<= ids.Length-1; i=i+2){ 
			if(ids[i] == "Self"){ 
				ids[i] = playerCol.ToString();
			}
			if(!multiplayerNames.ContainsKey(ids[i])){ 
				multiplayerNames.Add(ids[i], ids[i+1]);
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
		// Escape closes ads, leaves the multiplayer room and returns to the menu scene.
		if (Input.GetKeyDown (KeyCode.Escape)) { // back button to exit 
			GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
			foreach(GameObject g in tmpads){ 
				g.GetComponent<adController>().closeAds(); 
				Destroy(g);
			}
			if(gametypemultiplayer){ 
				multiplayerManager.exitRoom(); 
			}
			Application.LoadLevel("menu");
		}

	}
	
	/// <summary>
	/// Checks every 5 s whether any colour owns more than winPercentage tiles, and ends the round
	/// once. Level 21 never ends this way. In multiplayer only the local player's count is checked, and the scores are copied
	/// in for the results screen.
	/// </summary>
	IEnumerator uppdateRooftiles() {
		while(true){ 
			yield return new WaitForSeconds(5);
			if(!gametypemultiplayer){ 
				foreach (Color col in playerColors){
					if(playerColorCount.ContainsKey(col.ToString()) 
					   && playerColorCount[col.ToString()] > winPercentage 
					   && Application.loadedLevel != 21){ 
						displayWinWindow(); 
						break; 
					}	
				}
			}else{ 
				// Every check copies the current player and empty-tile counts into the multiplayer
				// scores.
				multiplayerScore[playerCol.ToString()] = playerColorCount[playerCol.ToString()];
				multiplayerScore[transparentColor.ToString()] = playerColorCount[transparentColor.ToString()];
				if(playerColorCount[playerCol.ToString()] > winPercentage ){ 
					displayWinWindow();
				}
			}
		}
		
	}
	
	
	/// <summary>
	/// newColor is [new owner, previous owner] as colour text. The empty-tile colour's text is
	/// first mapped to the Color.clear key. The new owner then gains one tile and the previous
	/// owner loses one, and a previous owner with no entry starts at -1. If either entry is null,
	/// the counts stay unchanged.
	/// </summary>
	public void updateColorList( string[] newColor ){ 
		if(newColor[1] == null || newColor[0] == null){ 
			return; 
		}
		if(newColor[1] == emptytileColor.ToString()){ 
			newColor[1] = transparentColor.ToString(); 
		}
		
		if(playerColorCount.ContainsKey(newColor[0])){ 
			playerColorCount[newColor[0]] = playerColorCount[newColor[0]] + 1;
		}else { 
			playerColorCount.Add(newColor[0], 1); 
		}
		
		
		if(playerColorCount.ContainsKey(newColor[1])){  
			
			playerColorCount[newColor[1]] = playerColorCount[newColor[1]]-1; 
		}else { 
			playerColorCount.Add(newColor[1], -1);
		}
	}
	
	/// <summary>
	/// Recounts every tile by its material colour into a new dictionary, with empty-coloured tiles
	/// under the Color.clear key. It resets propertyValue and sums in the values of tiles showing
	/// the player's colour, and it adds every tile's value to totalPropertyValue. Destroyed tiles
	/// are skipped.
	/// </summary>
	IEnumerator countRooftiles() {

		this.propertyValue = 0; 
		Dictionary<string, int> count = new Dictionary<string, int>();
		if(rooftiles.Count > 0){ 
			foreach(GameObject obj in rooftiles){
				if (obj) {
					string col;

					if (obj.renderer.material.color.ToString() == emptytileColor.ToString()) {
						col = transparentColor.ToString() ;
					} else {
						col = obj.renderer.material.color.ToString();
					}
					
					if(count.ContainsKey(col)){
						count[col] = count[col] + 1;
					}else { 
						count.Add(col, 1); 
					}
					try { 
						if(obj.renderer.material.color.ToString() == playerCol.ToString()){ 
							this.propertyValue = this.propertyValue + obj.GetComponent<tile>().propertyValue; 
						}
						
					} catch (UnityException ue){ 
						Debug.Log (ue.Message);	
					}
					this.totalPropertyValue = this.totalPropertyValue + obj.GetComponent<tile>().propertyValue; 
				}
			}
		}
		// The new dictionary replaces the old one whole, so readers never see a partly built
		// count.
		playerColorCount = count; 
		yield return null; 
	}
	
	/// <summary>
	/// Ticks once a second, subtracting one from winTime each time. For example, winTime 125
	/// shows "2 : 05". When it reaches 0 the game ends as if it had been won.
	/// </summary>
	IEnumerator Countdown() {
		while(winTime > 0)
		{ 
			winTime--; 
			int totalSecs = winTime;
			int minutes = (totalSecs % 3600) / 60;
			int seconds = totalSecs % 60; 
			string timeString; 
			if(seconds > 9){ 
				timeString = minutes +" : " + seconds; 
			}else { 
				timeString = minutes +" : 0" + seconds; 
			}
			string strTimelimit = timeString; 
			if(totalSecs > 1440){ 
				strTimelimit = string.Empty; 
			}
			
			strTime = strTimelimit; 
			yield return new WaitForSeconds(1.0f);
		}
		
		// displayWinWindow if win because of time
		displayWinWindow();
	}
	
	/// <summary>
	/// Returns a cannonball to the pool 20 s after vulcanicEruption launches it.
	/// </summary>
	IEnumerator FireballDestroy( GameObject g) {
		yield return new WaitForSeconds(20);
		GameObjectPool.Recycle(g); 
	}

	/// <summary>
	/// After 60 s, scores the player's share of tiles in tenths of a percent: 50 of 200 tiles gives
	/// 250, shown as a 25.0% highscore. Each listed scene has its own PlayerPrefs key, the score is
	/// stored only when higher, and unlisted scenes store nothing. Multiplayer also reports the
	/// score, rounded to a whole number, to the leaderboard. Nothing happens when the player's
	/// colour has no count entry.
	/// </summary>
	IEnumerator oneMinuteAchievement() {
		yield return new WaitForSeconds(60);
		int level = Application.loadedLevel; 
		int value; 
		if(playerColorCount.TryGetValue(playerCol.ToString(), out value)){ 
			float playerscore = (value*1000f)/totalTiles;
			switch(level){ 
			case 3:
				if(PlayerPrefs.GetFloat("StorkholmO") < playerscore) { 
					
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("StorkholmO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 9:
				if(PlayerPrefs.GetFloat("FalcondonO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("FalcondonO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 6:
				if(PlayerPrefs.GetFloat("StarlinO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("StarlinO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 14: 
				if(PlayerPrefs.GetFloat("RioO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("RioO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;			
			case 13:
				if(PlayerPrefs.GetFloat("Eagle IslandO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("Eagle IslandO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 12:	
				if(PlayerPrefs.GetFloat("NewlarkO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("NewlarkO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 1:
				if(PlayerPrefs.GetFloat("PeacockO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("PeacockO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 17: 
				if(PlayerPrefs.GetFloat("SwanhaiO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("SwanhaiO", playerscore); 
					PlayerPrefs.Save(); 
				}				
				break;
			case 10: 
				if(PlayerPrefs.GetFloat("Manchu FinchuO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("Manchu FinchuO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 16:
				if(PlayerPrefs.GetFloat("Atlantis puffinO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("Atlantis puffinO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 11: 
				if(PlayerPrefs.GetFloat("LheasantO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("LheasantO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 8: 
				if(PlayerPrefs.GetFloat("SongLarkO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("SongLarkO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 15:
				if(PlayerPrefs.GetFloat("EremomelaO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("EremomelaO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 18:	
				if(PlayerPrefs.GetFloat("ChickadeeO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("ChickadeeO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 5:
				if(PlayerPrefs.GetFloat("Ay ya ya hawkO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("Ay ya ya hawkO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 7:
				if(PlayerPrefs.GetFloat("CondoropleO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("CondoropleO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 4:
				if(PlayerPrefs.GetFloat("AnkorO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("AnkorO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 2: 
				if(PlayerPrefs.GetFloat("BalticO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("BalticO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;	
			case 19:
				if(PlayerPrefs.GetFloat("Las EaglasO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("Las EaglasO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;			
			case 20:
				if(PlayerPrefs.GetFloat("PlanetO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("PlanetO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 22: 
				if(PlayerPrefs.GetFloat("AztecO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("AztecO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			case 23: 
				if(PlayerPrefs.GetFloat("ParisO") < playerscore) { 
					displayHighscore(playerscore/10); 
					PlayerPrefs.SetFloat("ParisO", playerscore); 
					PlayerPrefs.Save(); 
				}
				break;
			}
			if(gametypemultiplayer){ 
				reportLeaderboard((long)(playerscore+0.5f)); 
			}

		}

	}
	
	/// <summary>
	/// Each loop waits ballRegenerationSpeed seconds and adds one ball, so a smaller value refills
	/// faster. The value is pulled back between 0.1 and 0.9 before each wait.
	/// </summary>
	IEnumerator distributeEnergy() { 
		while(true){ 

			if(ballRegenerationSpeed < 0.1f){ 
				ballRegenerationSpeed = 0.1f;  
			}

			if(ballRegenerationSpeed > 0.9f){ 
				ballRegenerationSpeed = 0.8f;  
			}

			yield return new WaitForSeconds( ballRegenerationSpeed );
			availableBalls ++;
			strAmmo = availableBalls.ToString(); 
		}
	}

	/// <summary>
	/// Ends the round on this device. It adds an ad object and adds the rivals shot to the stored
	/// MasterBlaster total. It deactivates rivals, stops the name-started coroutines and
	/// mouseTouch, and sets winWindow or winWindowMultiplayer for OnGUI.
	/// </summary>
	private void displayWinWindow(){ 



		adObject = new GameObject();
		adObject.AddComponent<adController>().googleAnalytics = adObject.AddComponent<GoogleAnalyticsV3>();
		adObject.tag = "ad";

		if(player.GetComponent<mouseTouch>().enemiesShot >= 1){ 
			
			int shootenemie = PlayerPrefs.GetInt("MasterBlaster");
			if(player.GetComponent<mouseTouch>().enemiesShot >= 1){ 
				PlayerPrefs.SetInt("MasterBlaster", player.GetComponent<mouseTouch>().enemiesShot+shootenemie); 
				PlayerPrefs.Save();
			} 
		} 
		// disable enemies 
		foreach(GameObject o in enemies){ 
			o.GetComponent<Mover>().isAutoEnemy = false; 
			o.GetComponent<Mover>().targets = Mover.Targets.Manual; 
			o.GetComponent<Mover>().enabled=false;
			o.gameObject.SetActive(false); 
		}
		// The player is looked up again before its controls are changed.
		player = GameObject.FindGameObjectWithTag ("Player");
		StopCoroutine("distributeEnergy"); 
		StopCoroutine("countRooftiles"); 
		StopCoroutine("uppdateRooftiles"); 
		StopCoroutine("Countdown"); 
		player.GetComponent<mouseTouch>().displayControls = false; 
		player.GetComponent<mouseTouch>().enabled=false;
		if(!player.GetComponent<mouseTouch>().isMouseControlled){ 
			NDDJoystick[] njd = player.GetComponents<NDDJoystick>();    
			foreach (NDDJoystick joy in njd){ 
				joy.enabled = true; 
			}
		}
		
		// In multiplayer it sends this device's tile count, asks for names and copies counts into
		// multiplayerScore. The master also sends the empty-tile count, which makes each peer open
		// its own table through recieveEmptyTiles.
		if(gametypemultiplayer){ 

			// Three or more rivals shot report 5 percent progress on the achievement; the callback
			// ignores the result.
			if(player.GetComponent<mouseTouch>().enemiesShot >= 3){ 
				Social.ReportProgress("ACHIEVEMENT_ID_01", 5.0, delegate (bool success) {
					return;
				}); 
			}
			
			multiplayerManager.broadcastEndScore(playerColorCount[playerCol.ToString()]);
			StopCoroutine("uppdateRooftiles");
			winWindowMultiplayer = true; 
			multiplayerManager.getNames(); 
			multiplayerScore[playerCol.ToString()] = playerColorCount[playerCol.ToString()];
			
			if(!playerColorCount.ContainsKey(playerCol.ToString())){ 
				playerColorCount.Add(playerCol.ToString(),0); 
			}
			
			// An empty-tile count already received from the master takes precedence over this
			// device's own count.
			if(!bGotEmptyTiles){ 
				multiplayerScore[transparentColor.ToString()] = playerColorCount[transparentColor.ToString()];  
			}
			
			// Hands every participant colour except the empty one to levelManager.
			foreach(KeyValuePair<string, Color> entry in multiplayercolor){
				
				if(entry.Key != transparentColor.ToString()){ 
					levelManager.getInstance().addColor(entry.Value);
				}
			}
			if(levelManager.getInstance().getMaster()){ 
				multiplayerManager.broadcastEmptyTiles(playerColorCount[transparentColor.ToString()]);
				if(!multiplayerScore.ContainsKey(transparentColor.ToString())){
					multiplayerScore.Add(transparentColor.ToString(),playerColorCount[transparentColor.ToString()] );
				}
			}
			
		}else{ 
			winWindow = true; 
		}
		
	}

	/// <summary>
	/// Picks a random tile and turns this object toward it. It then spawns 40 pooled cannonballs,
	/// each offset 0 to 19 units on every axis from the volcano, and throws them with an explosion
	/// of force 7000 and radius 400 centred below the volcano at height 0. Each ball is recycled by
	/// FireballDestroy after 20 s.
	/// </summary>
	public void vulcanicEruption(){ 
		GameObject randTile; 
		GameObject[] rooftiles = GameObject.FindGameObjectsWithTag("tak"); 
		randTile = rooftiles[Random.Range(0, rooftiles.Length)]; 
		Transform target = randTile.transform;  
		transform.LookAt (target);
		for(int i = 0; i < 40;i++){ 
			GameObject clone;
			clone = GameObjectPool.Spawn(Cannonballprefab); 
			clone.transform.position = vulcano.position + new Vector3(Random.Range(0f,19f),Random.Range(0f,19f),Random.Range(0f,19f));
			clone.rigidbody.AddExplosionForce (7000, new Vector3(vulcano.position.x, 0, vulcano.position.z), 400);
			StartCoroutine( "FireballDestroy" , clone );
		}
	}
	
	
	/// <summary>
	/// Draws the timer at the left of the top row and the ammo to the right, using redBack for the
	/// ammo while blink is set, then whichever game-over table is flagged. On a screen 1000 pixels
	/// wide the timer's left edge is 1000/5 - 1000*0.125 = 75 pixels.
	/// </summary>
	void OnGUI() {
		
		if(displayTimer){ 
			GUI.Label (new Rect(1*Screen.width/widthscale-(Screen.width*0.125f),1*Screen.height/heightscale-(Screen.height*0.125f/4f),3*Screen.height*boxwidthscale/4f,Screen.height*boxheightscale/2f),strTime, slaja);
		}
		
		if(!this.blink) {
			GUI.Label(new Rect(5*Screen.width/widthscale-(Screen.width*0.125f),1*Screen.height/heightscale-(Screen.height*0.125f/4f),3*Screen.height*boxwidthscale/4f,Screen.height*boxheightscale/2f), strAmmo, slaja);
			
		}else{ 
			GUI.Label(new Rect(5*Screen.width/widthscale-(Screen.width*0.125f),1*Screen.height/heightscale-(Screen.height*0.125f/4f),3*Screen.height*boxwidthscale/4f,Screen.height*boxheightscale/2f),strAmmo, redBack);
		}
		
		// Single-player table: owners are ranked by tile count, with one row per colour except the
		// empty tiles, starting at row 3 and moving down Screen.height/12 per row.
		if(winWindow) {
			if(!enimesRemoved){ 
				foreach(GameObject o in enemies){ 
					o.gameObject.SetActive(false); 
				}
				enimesRemoved = true; 
			}
			// Takes over the camera controls while the table is shown.
			checkMouse(); 
			int row = 3; 
			int enemytotal =0;
			if(playerColorCount.Count > 0){ 
				sortedDict = playerColorCount.OrderByDescending(entry => entry.Value);
			}
			GUI.Label (new Rect(2f*Screen.width/widthscale+Screen.height*0.2f,1*Screen.height/heightscale,3f*Screen.height*boxwidthscale/4f,Screen.height*boxheightscale/2f),"Game Over", slajaBig);
			string data;
			
			foreach (KeyValuePair<string, int> entry in sortedDict){
				if(entry.Key != transparentColor.ToString() && entry.Key != string.Empty){ 
					
					int wholePercent;
					Color boxColor = new Color(); 
					
					// Shares are of all tiles, so 37 of 200 shows 18.5 %; tmp keeps the count
					// times 100 for the integer enemy total.
					int tmp = entry.Value *100; 
					wholePercent = tmp/totalTiles; 
					float percentage = (entry.Value * 100f) / totalTiles;
					data = " " + percentage.ToString("0.0") + " %";
					// The player's box is drawn opaque and every other owner's at 0.3 alpha,
					// because the player's colour is first in playerColors and sets alpha 1 before
					// any match is found.
					foreach(Color col in playerColors){ 
						if(col.ToString() == entry.Key){
							boxColor = col;
							boxColor.a = 0.3f; 
						}
						if(col.ToString() == playerCol.ToString()){ 
							boxColor.a = 1.0f ; 
						}
					}
					if(boxColor.ToString() == playerCol.ToString()){ 
						
					}else{ 
						enemytotal = enemytotal + tmp; 
					}
					
					
					// The shared 1x1 texture is recoloured and applied before each box, since
					// GUI.Box draws with whatever colour it holds at that moment.
					texture.SetPixel(0, 0, boxColor);
					texture.Apply(); 
					
					style.normal.background = texture;
					GUI.Box(new Rect(2f*Screen.width/widthscale, row*Screen.height/heightscale, 3f*Screen.height*boxwidthscale/4f, Screen.height*boxheightscale/2f),new GUIContent(string.Empty) , style);                                 
					GUI.Label(new Rect(3f*Screen.width/widthscale-Screen.height*0.2f, row*Screen.height/heightscale+Screen.height*0.0125f,3f*Screen.height*boxwidthscale/4f, Screen.height*boxheightscale/2), data, slaja);
					row++;
				}
			}
			
			// Integer division of the summed counts times 100 gives a whole percent: rivals owning
			// 90 of 200 tiles give 9000/200 = 45. The line appears only once at least three rows
			// are drawn.
			data =" " + enemytotal/totalTiles + " %";
			if(row > 5){ 
				GUI.Label (new Rect(2f*Screen.width/widthscale, row*Screen.height/heightscale+Screen.height*0.0125f,3f*Screen.height*boxwidthscale/4f,Screen.height*boxheightscale/2), "Enemy total:" + data, slaja);
			}
			
			// Hit tests use GUI coordinates, so the mouse y is flipped from the bottom-left origin
			// of Input.mousePosition.
			if(Input.GetMouseButtonDown(0)){
				// restart button  if mouse is on it 
				Vector2 mousepos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y );
				// This area at the lower left returns to the menu. On screens wider than 1000
				// pixels, a second area at 90 percent of the width restarts the scene and, in
				// multiplayer, asks peers to restart too.
				if(new Rect(1*Screen.width/widthscale-(Screen.width*0.125f),10*Screen.height/heightscale-(Screen.height*0.125f/4f),4*Screen.height*boxwidthscale/4f,2*Screen.height*boxheightscale/2f).Contains(mousepos)){
					GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
					foreach(GameObject g in tmpads){ 
						g.GetComponent<adController>().closeAds(); 
						Destroy(g);
					}
					Application.LoadLevel("menu"); 
				}
				
				if(Screen.width > 1000){ 
					if(new Rect(0.9f*Screen.width,10*Screen.height/heightscale-(Screen.height*0.125f/4f),4*Screen.height*boxwidthscale/4f,2*Screen.height*boxheightscale/2f).Contains(mousepos)){
						
						if(gametypemultiplayer){ 
							multiplayerManager.broadcastRequestRestart(Application.loadedLevel);
						}
						GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
						foreach(GameObject g in tmpads){ 
							g.GetComponent<adController>().closeAds(); 
							Destroy(g);
						}
						Application.LoadLevel(Application.loadedLevel); 
						GUI.Label (new Rect(4*Screen.width/widthscale-(Screen.width*0.25f),5*Screen.height/heightscale-(Screen.height*0.125f/4f),4*Screen.width*boxwidthscale/4f,Screen.height*boxheightscale/2f), "Loading", slaja);
						
					}
					
				}
			}
			
			// The Main menu and Restart buttons sit in the bottom corners, and both close ads
			// before loading.
			if( GUI.Button(new Rect(0,Screen.height-Screen.height*boxheightscale/2f,3f*Screen.height*boxwidthscale/4f,Screen.height*boxheightscale/2f),"Main menu")) { 
				
				GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
				foreach(GameObject g in tmpads){ 
					g.GetComponent<adController>().closeAds(); 
					Destroy(g);
				}
				Application.LoadLevel("menu"); 
				
			}
			
			if( GUI.Button(new Rect(Screen.width-Screen.height*boxwidthscale,Screen.height-Screen.height*boxheightscale/2f,Screen.height*boxwidthscale,Screen.height*boxheightscale/2f),"Restart")) {
				
				GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
				foreach(GameObject g in tmpads){ 
					g.GetComponent<adController>().closeAds(); 
					Destroy(g);
				}
				
				
				if(gametypemultiplayer){ 
					multiplayerManager.broadcastRequestRestart(Application.loadedLevel);
				}
				
				Application.LoadLevel(Application.loadedLevel); 
				GUI.Label (new Rect(4*Screen.width/widthscale-(Screen.width*0.25f),5*Screen.height/heightscale-(Screen.height*0.125f/4f),4*Screen.width*boxwidthscale/4f,Screen.height*boxheightscale/2f), "Loading", slaja);
				
			}
			
		}
		// Multiplayer table: shares are of the sum of all received scores, empty tiles included,
		// so scores of 30, 50 and 20 show 30.0, 50.0 and 20.0 %.
		if(winWindowMultiplayer){ 
			
			if(!enimesRemoved){ 
				foreach(GameObject o in enemies){ 
					o.gameObject.SetActive(false); 
				}
				enimesRemoved = true; 
			}
			checkMouse(); 
			int row = 3; 
			int total = 0; 
			string data = string.Empty; 
			foreach(KeyValuePair<string, int> entry in multiplayerScore){ 
				total = total + entry.Value; 
			}
			
			int enemytotal = 0; 
			
			if(multiplayerScore.Count > 0){ 
				sortedDict = multiplayerScore.OrderByDescending(entry => entry.Value);
			}
			GUI.Label (new Rect(2f*Screen.width/widthscale+Screen.height*0.2f,1*Screen.height/heightscale,3f*Screen.height*boxwidthscale/4f,Screen.height*boxheightscale/2f),"Game Over", slajaBig);
			string id;
			Color boxColor = Color.red; 
			
			
			foreach (KeyValuePair<string, int> entry in sortedDict){
				
				// Keys are colour text or participant ids, and multiplayercolor resolves either to
				// a colour, while an empty key is drawn in the player's colour. Rows whose colour
				// is Color.clear are not drawn.
				id = entry.Key; 
				if(id == string.Empty){ 
					boxColor = playerCol; 
				}else if(multiplayercolor.ContainsKey(id)) { 
					boxColor = multiplayercolor[id];
				}
				
				if (boxColor.ToString() != transparentColor.ToString()){ 
					if(boxColor.ToString() == playerCol.ToString()){ 
						boxColor.a = 1;
					}else { 
						boxColor.a = 0.3f; 
					}
					int wholePercent;
					int tmp = 0; 
					if(entry.Value > 0){ 
						tmp = entry.Value * 100; 
						wholePercent = tmp / total;
						float percentage = (entry.Value * 100f) / total;
						data = " " + percentage.ToString("0.0") + " %";
					}else { 
						data = " 0.0 %"; 
					}
					
					
					
					if(boxColor.ToString() == playerCol.ToString()){ 
						
					}else{ 
						enemytotal = enemytotal + tmp; 
					}
					
					texture.SetPixel(0, 0, boxColor);
					texture.Apply(); 
					
					style.normal.background = texture;
					
					GUI.Box(new Rect(2f*Screen.width/widthscale, row*Screen.height/heightscale, 2f*Screen.width*boxwidthscale/4f, Screen.height*boxheightscale/2f),new GUIContent(string.Empty) , style);
					
					GUI.Label(new Rect(3f*Screen.width/widthscale-Screen.height*0.2f, row*Screen.height/heightscale, 2f*Screen.width*boxwidthscale/4f, Screen.height*boxheightscale/2f), data, slaja);
					string items;
					// When getNames has stored a display name for the key, it is drawn beside the
					// percentage.
					if (multiplayerNames.TryGetValue(entry.Key, out items)){ 
						GUI.Label(new Rect(3f*Screen.width/widthscale - Screen.height*0.05f, row*Screen.height/heightscale, 2f*Screen.width*boxwidthscale/4f, Screen.height*boxheightscale/2f), items, whitestyle); 
					}
					
					row++;
					
				}
			}
			
			// The rivals' summed shares become a whole percent, as in the single-player table.
			if(total > 0 && enemytotal > 0){ 
				data =" " + enemytotal/total + " %";
			}
			
			if(row > 5){ 
				GUI.Label (new Rect(2f*Screen.width/widthscale, row*Screen.height/heightscale+Screen.height*0.0125f,3f*Screen.height*boxwidthscale/4f,Screen.height*boxheightscale/2f), "Enemy total:" + data, slaja);
			}
			
			if(Input.GetMouseButtonDown(0)){
				// restart button  if mouse is on it 
				Vector2 mousepos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y );
				// Leaving through this area also exits the network room.
				if(new Rect(1*Screen.width/widthscale-(Screen.width*0.125f),10*Screen.height/heightscale-(Screen.height*0.125f/4f),4*Screen.height*boxwidthscale/4f,2*Screen.height*boxheightscale/2f).Contains(mousepos)){
					GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
					foreach(GameObject g in tmpads){ 
						g.GetComponent<adController>().closeAds(); 
						Destroy(g);
					}
					if(gametypemultiplayer){ 
						multiplayerManager.exitRoom(); 
					}
					Application.LoadLevel("menu"); 
				}
				if(Screen.width > 1000){ 
					if(new Rect(0.9f*Screen.width,10*Screen.height/heightscale-(Screen.height*0.125f/4f),3*Screen.height*boxwidthscale/4f,Screen.height*boxheightscale/2f).Contains(mousepos)){
						
						GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
						foreach(GameObject g in tmpads){ 
							g.GetComponent<adController>().closeAds(); 
							Destroy(g);
						}
						if(gametypemultiplayer){ 
							multiplayerManager.broadcastRequestRestart(Application.loadedLevel);
						}
						
						Application.LoadLevel(Application.loadedLevel); 
						GUI.Label (new Rect(4*Screen.width/widthscale-(Screen.width*0.25f),5*Screen.height/heightscale-(Screen.height*0.125f/4f),4*Screen.width*boxwidthscale/4f,Screen.height*boxheightscale/2f), "Loading", slaja);
						
					}
				}
			}
			
			if( GUI.Button(new Rect(0,Screen.height-Screen.height*boxheightscale/2f,3f*Screen.height*boxwidthscale/4f,Screen.height*boxheightscale/2f),"Main menu")) { 
				if(gametypemultiplayer){ 
					multiplayerManager.exitRoom(); 
				}
				
				GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
				foreach(GameObject g in tmpads){ 
					g.GetComponent<adController>().closeAds(); 
					Destroy(g);
				}
				Application.LoadLevel("menu"); 
			}
			
			// Both branches draw the same Restart button, which asks peers to restart the same
			// scene.
			if(Screen.width > 1000){ 
				if( GUI.Button(new Rect(Screen.width-Screen.height*boxwidthscale,Screen.height-Screen.height*boxheightscale/2f,Screen.height*boxwidthscale,Screen.height*boxheightscale/2f),"Restart")) {
					GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
					foreach(GameObject g in tmpads){ 
						g.GetComponent<adController>().closeAds(); 
						Destroy(g);
					}
					if(gametypemultiplayer){ 
						multiplayerManager.broadcastRequestRestart(Application.loadedLevel);
					}
					
					Application.LoadLevel(Application.loadedLevel); 
					GUI.Label (new Rect(4*Screen.width/widthscale-(Screen.width*0.25f),5*Screen.height/heightscale-(Screen.height*0.125f/4f),4*Screen.width*boxwidthscale/4f,Screen.height*boxheightscale/2f), "Loading", slaja);
					
				}
			}else { 
				if( GUI.Button(new Rect(Screen.width-Screen.height*boxwidthscale,Screen.height-Screen.height*boxheightscale/2f,Screen.height*boxwidthscale,Screen.height*boxheightscale/2f),"Restart")) {
					GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
					foreach(GameObject g in tmpads){ 
						g.GetComponent<adController>().closeAds(); 
						Destroy(g);
					}
					if(gametypemultiplayer){ 
						multiplayerManager.broadcastRequestRestart(Application.loadedLevel);
					}
					
					Application.LoadLevel(Application.loadedLevel); 
					GUI.Label (new Rect(4*Screen.width/widthscale-(Screen.width*0.25f),5*Screen.height/heightscale-(Screen.height*0.125f/4f),4*Screen.width*boxwidthscale/4f,Screen.height*boxheightscale/2f), "Loading", slaja);
					
				}
				
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Game-over camera controls. mouseTouch is switched off, and the scroll wheel and Page Up/Down
	/// change height. The mouse near the upper left or right edge turns the player, and near the
	/// top or bottom edge it tilts the camera. Arrow keys move the player, and holding the middle
	/// button drives it toward the pointer.
	/// </summary>
	void checkMouse(){
		if(player.GetComponent<mouseTouch>().enabled){ 
			player.GetComponent<mouseTouch>().enabled = false; 
		}
		
		if(Input.GetAxis("Mouse ScrollWheel")>0){ 
			goUp(); 
		}
		
		if(Input.GetAxis("Mouse ScrollWheel")<0){ 
			goDown(); 
		}
		
		if(Input.mousePosition.x<Screen.width/8f){ 
			if(Input.mousePosition.y > Screen.height/2f){ 
				controller.transform.Rotate(0, -20*Time.deltaTime, 0);
				
			}
		}
		
		if(Input.mousePosition.x>Screen.width*7f/8f){ 
			if(Input.mousePosition.y > Screen.height/2f){ 
				controller.transform.Rotate(0, 20*Time.deltaTime, 0);
				
			}
		}
		
		if(Input.mousePosition.y > Screen.height*7f/8f){ 
			_cameraTransform.Rotate(-3*Time.deltaTime, 0,0);
		}
		
		if(Input.mousePosition.y < Screen.height/8f){ 
			_cameraTransform.Rotate(3*Time.deltaTime, 0,0);
		}
		
		// toggle true/false on mid mouse btn 
		if(Input.GetMouseButtonDown(2)){ 
			keyMiddleDown = true; 
		}
		
		if(Input.GetMouseButtonUp(2)){ 
			keyMiddleDown = false; 
		}
		
		
		if(Input.GetKey("left")){  
			plainMove ( new Vector2(-1, 0) ); 
		}
		
		if(Input.GetKey("right")){  
			plainMove ( new Vector2(1, 0) ); 
		}
		if(Input.GetKey("up")){ 
			plainMove ( new Vector2(0, 1) ); 
		}
		
		if(Input.GetKey("down")){ 
			plainMove ( new Vector2(0, -1) ); 
		}
		
		if(Input.GetKey("page up")){ 
			goUp(); 
		}
		
		if(Input.GetKey("page down")){
			goDown();
		}
		
		
		// The pointer ray is flattened to the horizontal plane, so the player moves toward the
		// pointer at 150 times its length per second without climbing or sinking.
		if(keyMiddleDown) { 
			rayb = _cameraMain.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1));
			rayb.direction = new Vector3(rayb.direction.x, 0, rayb.direction.z);
			controller.Move(rayb.direction * 150 * Time.deltaTime); 
		}
		
		
	}
	
	// top / down 
	private void goUp(){ 
		
		// Rises at 20 units per second only while at least 20 units below the limit, and snaps to
		// the limit once at or above it; goDown works the same way against the lower limit.
		if(_cameraTransform.position.y + 20 <= cameraHeigtMax){ 
			_cameraTransform.position = new Vector3(_cameraTransform.position.x, _cameraTransform.position.y + 20*Time.deltaTime, 
			                                        _cameraTransform.position.z);
		}
		
		if(_cameraTransform.position.y >= cameraHeigtMax){ 
			_cameraTransform.position = new Vector3(_cameraTransform.position.x, cameraHeigtMax, 
			                                        _cameraTransform.position.z);
		}
		
	}
	
	private void goDown(){ 
		
		if(_cameraTransform.position.y - 20 >= cameraHeigtMin){ 
			_cameraTransform.position = new Vector3(_cameraTransform.position.x, _cameraTransform.position.y - 20*Time.deltaTime, 
			                                        _cameraTransform.position.z);
		}
		
		if(_cameraTransform.position.y <= cameraHeigtMin){ 
			_cameraTransform.position = new Vector3(_cameraTransform.position.x, cameraHeigtMin, 
			                                        _cameraTransform.position.z);
		}
		
	}
	
	/// <summary>
	/// Moves 10 units per call in camera-relative directions flattened to the ground. (forward.z,
	/// 0, -forward.x) is forward turned a quarter turn right, so a forward of (0,0,1) gives a right
	/// of (1,0,0).
	/// </summary>
	private void plainMove(Vector2 realvalue){ 
		Vector3 cameraForward = _cameraMain.transform.TransformDirection(Vector3.forward);
		cameraForward.y = 0f;
		cameraForward = cameraForward.normalized;

		Vector3 cameraRight = new Vector3(cameraForward.z, 0f, -cameraForward.x);
		float joystickRight = realvalue.x * 10f;
		float joystickForward = realvalue.y * 10f;
		
		controller.Move(joystickRight * cameraRight + joystickForward * cameraForward *1f); 
		
	}
	
	/// <summary>
	/// f is the score already divided by ten, so 250 prints as 25.0%; the player object shows it
	/// through its notify message when it has a receiver.
	/// </summary>
	private void displayHighscore(float f){ 
		string data = "New highscore " + f.ToString("0.0") + "%"; 
		player.SendMessage("notify", data, SendMessageOptions.DontRequireReceiver); 
	}
	
	/// <summary>
	/// Builds a texture of the given size filled with one colour.
	/// </summary>
	private Texture2D MakeTex(int width, int height, Color col ){ 
		Color[] pix = new Color[width *height]; 
		for (int i=0; i < pix.Length; i++){ 
			pix[i] = col; 
		}
		Texture2D result = new Texture2D(width, height); 
		result.SetPixels(pix); 
		result.Apply(); 
		return result; 
	}
	
	/// <summary>
	/// True only when the tile list exists and i is a valid index into it; network handlers call it
	/// before touching a tile.
	/// </summary>
	private bool isTileIndex(int i){ 
		return rooftiles != null && i >= 0 && i < rooftiles.Count; 
	}
	
	/// <summary>
	/// msg is [tile id, participant id]. Only participants whose colour is already registered are
	/// applied.
	/// </summary>
	public void multiplayerChangeTileColor(string[] msg){ 
		int id = int.Parse(msg[0]); 
		string strCol = msg[1]; 
		Color col;
		if(isTileIndex(id) && multiplayercolor.TryGetValue(strCol, out col)) { 
			GameObject myObj = getTile(id);
			changeTileColor(myObj, col); 
		}
	}
	
	/// <summary>
	/// Sets the mine flag on the tile with this id and ignores an invalid id; removeSpider clears
	/// the flag the same way.
	/// </summary>
	public void placeSpider( int tileid ){ 
		if(!isTileIndex(tileid)){ 
			return; 
		}
		rooftiles.ElementAt(tileid).GetComponent<tile>().mine = true; 
	}
	public void removeSpider( int tileid ){ 
		if(!isTileIndex(tileid)){ 
			return; 
		}
		rooftiles.ElementAt(tileid).GetComponent<tile>().mine = false; 
	}
	/// <summary>
	/// msg is [tile id, r, g, b]. A new colour joins playerColors, so the win check and the table
	/// include it, and mouseTouch then places a sphere of that colour on the tile.
	/// </summary>
	public void addSphere(string[] msg){ 
		// deserialize data and add it in the sphere-object and make it visible in sphere.cs 
		int id = int.Parse(msg[0].ToString());  
		if(!isTileIndex(id)){ 
			return; 
		}
		float r = float.Parse(msg[1].ToString());  
		float g  = float.Parse(msg[2].ToString()); 
		float b = float.Parse(msg[3].ToString()); 
		Color mycol = new Color(); 
		mycol.a = 1;
		mycol.r = r; 
		mycol.g = g; 
		mycol.b = b;
		if(!playerColors.Contains(mycol)){ 
			playerColors.Add(mycol);
		}
		player.GetComponent<mouseTouch>().foreginColor = mycol;
		player.GetComponent<mouseTouch>().addSphere(rooftiles.ElementAt(id));
	}
	
	/// <summary>
	/// Five spiders land on random roof tiles as figures only, their AI and collider off as in
	/// mouseTouch.spiderBite, and each is removed by killSpiders 10 to 15 s later.
	/// </summary>
	public void spiderNightmare(){ 
		GameObject[] rooftiles = GameObject.FindGameObjectsWithTag("tak"); 
		for(int i = 0; i < 5; i++){ 
			Transform roof = rooftiles[Random.Range(0, rooftiles.Length)].transform; 
			GameObject spider = Instantiate(Resources.Load("spider"), roof.position, roof.rotation) as GameObject; 
			spider.GetComponent<SphereCollider>().enabled = false; 
			spider.GetComponent<enemy>().enabled = false; 
			spider.GetComponent<Mover>().targets = Mover.Targets.Manual; 
			StartCoroutine("killSpiders", spider); 
		}
	}
	
	
	/// <summary>
	/// Destroys a spider from spiderNightmare after a random 10 to 15 s.
	/// </summary>
	IEnumerator killSpiders( GameObject g) {
		yield return new WaitForSeconds( Random.Range(10.0f, 15.0f) ); 
		Destroy (g);
	}
	
	/// <summary>
	/// msg is [x, y, z, participant id]. The rival was named with that id in
	/// createMultiplayerEnemy, so GameObject.Find locates it, and an unknown id is ignored.
	/// </summary>
	public void moveMultiplayerEnemy( string[] msg){ 
		Vector3 makeVector = new Vector3( float.Parse(msg[0]), float.Parse(msg[1]), float.Parse(msg[2]));
		string myid = msg[3]; 
		GameObject enemy1 = GameObject.Find(myid); 
		if(enemy1 != null){ 
			enemy1.SendMessage("movit", makeVector, SendMessageOptions.DontRequireReceiver); 
		}
	}
	
	/// <summary>
	/// msg is [participant id, model type, r, g, b, x, y, z]. Type codes 1 to 7 match those
	/// sendRequestVehicle sends, with the drone for any other code. A participant already in
	/// multiplayerObjects is ignored, so a repeated announcement creates no second rival.
	/// </summary>
	public void createMultiplayerEnemy( string[] msg ){ 
		string strPrefab = "drone"; float r = 0f, g= 0f, b= 0f, x= 0f, y = 0f, z= 0f; 
		r = float.Parse(msg[2]); 
		g = float.Parse(msg[3]); 
		b = float.Parse(msg[4]); 
		x = float.Parse(msg[5]);
		y = float.Parse(msg[6]); 
		z = float.Parse(msg[7]); 
		string id = msg[0]; 
		if(multiplayerObjects.ContainsKey(id)){ 
			return ;
		}
		
		int type = int.Parse(msg[1]);
		switch(type){ 
		case 1: 
			strPrefab = "crow";  
			break; 
		case 2: 
			strPrefab = "apache"; 
			break; 
		case 3: 
			strPrefab = "drone"; 
			break; 
		case 4: 
			strPrefab = "spider"; 
			break; 
		case 5: 
			strPrefab = "balloon"; 
			break; 
		case 6: 
			strPrefab = "globalhawk"; 
			break; 
		case 7: 
			strPrefab = "jetman"; 
			break; 
		default: 
			strPrefab = "drone"; 
			break; 
		}
		
		// Replaces the enemy field with this peer's model.
		enemy = Resources.Load(strPrefab) as GameObject; 
		Color tmpColor = new Color();  
		tmpColor.a = 1;
		tmpColor.r = r; 
		tmpColor.g = g; 
		tmpColor.b = b; 
		// The rival AI is turned off because a networked opponent is moved only by "movit"
		// messages from its peer. The prefab is turned back on after the copy, so rivals spawned
		// from it later keep their AI.
		enemy.GetComponent<enemy>().enabled = false;
		Vector3 tmpv = new Vector3(x,y,z); 
		GameObject tt = Instantiate(enemy, tmpv, new Quaternion())as GameObject;
		enemy.GetComponent<enemy>().enabled = true;
		// Registered in enemies so the game-over code deactivates it too.
		enemies.Add(tt);
		tt.GetComponent<enemy>().emptytileColor = emptytileColor;
		tt.GetComponent<Mover>().emptytileColor = emptytileColor; 
		// The Multiplayer targets mode and initMovit let peer messages steer the rival.
		tt.GetComponent<Mover>().targets = Mover.Targets.Multiplayer; 
		tt.SendMessage("initMovit",SendMessageOptions.DontRequireReceiver);
		tt.GetComponent<enemy>().gamerColor = tmpColor;
		tt.GetComponent<enemy>().gametypemultiplayer = true; 
		tt.GetComponent<enemy>().night = night;
		tt.GetComponent<enemy>().enabled = false; 
		// Named with the participant id so moveMultiplayerEnemy, participantLeft and
		// recievedmylevel can find it by name.
		tt.name = id;
		if(!multiplayerObjects.ContainsKey(id)){ 
			multiplayerObjects.Add(id, tt); 
		}
		
		
		// Every mesh, skinned or not, is tinted in the peer's colour.
		foreach(MeshRenderer n in tt.transform.GetComponentsInChildren<MeshRenderer>()){ 
			n.renderer.material.color = tmpColor;
			
		}
		
		foreach(SkinnedMeshRenderer m in tt.transform.GetComponentsInChildren<SkinnedMeshRenderer>()){ 
			m.renderer.material.color = tmpColor;
		}
		
		// The colour is stored under the participant id so tile messages naming this peer resolve
		// to it, and a zero count is opened under its colour text.
		if(!multiplayercolor.ContainsKey(id)){ 
			multiplayercolor.Add(id, tmpColor); 
		}
		
		if(!playerColorCount.ContainsKey(tmpColor.ToString())){ 
			playerColorCount.Add(tmpColor.ToString(), 0); 
		}
		
		if(!multiplayercolor.ContainsKey(id)){ 
			multiplayercolor.Add(id, tmpColor); 
		}
		
		multiplayercolor[id] = tmpColor;
		
		if(isEarth){ 
			tt.rigidbody.freezeRotation=false; 
			tt.AddComponent(typeof(sphereGravity));
		}
		
	} 
	
	/// <summary>
	/// Hides each leaving participant's rival, then closes ads and returns this device to the menu
	/// scene.
	/// </summary>
	public void participantLeft( string[] participants){ 
		foreach( string id in participants) {
			GameObject g = GameObject.Find(id);
			if(g != null){ 
				g.SetActive(false); 
			}
		}
		
		GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
		foreach(GameObject g in tmpads){ 
			g.GetComponent<adController>().closeAds(); 
			Destroy(g);
		}
		Application.LoadLevel("menu"); 
	}
	
	/// <summary>
	/// A scene index outside the build's range is ignored; otherwise ads are closed and that scene
	/// loads.
	/// </summary>
	public void RequestRestart(int level){ 
		if(level < 0 || level >= Application.levelCount){ 
			return; 
		}
		GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
		foreach(GameObject g in tmpads){ 
			g.GetComponent<adController>().closeAds(); 
			Destroy(g);
		}
		Application.LoadLevel(level); 
	}
	
	/// <summary>
	/// msg is [score, participant id], and a later score for the same id replaces the earlier one.
	/// </summary>
	public void recieveEndScore(string[] msg){ 
		int score = int.Parse(msg[0]);  
		string id = msg[1]; 
		if(!multiplayerScore.ContainsKey(id)){
			multiplayerScore.Add(id, score);
		}else{ 
			multiplayerScore[id] = score;
		}
	}
	
	/// <summary>
	/// Sends the player's model code, colour and position to participant id. The codes match
	/// createMultiplayerEnemy's, and an unknown vehicle sends 3, the drone.
	/// </summary>
	public void sendRequestVehicle(string id ){
		string vehicletype = PlayerPrefs.GetString ("vehicle");
		int type = 3; 
		switch (vehicletype) {
		case "Bird":
			type = 1;
			break;
		case "Helicopter":
			type = 2;
			break;
		case "Drone":
			type = 3;
			break;
		case "Spider":
			type = 4;
			break;
		case "Balloon":
			type = 5;
			break;
		case "Global_Hawk":
			type = 6;
			break;
		case "Jetman":
			type = 7;
			break;
		default:
			break;
		} 
		
		multiplayerManager.broadcastColorModel( type, playerCol, player.transform.position, id);
	}
	
	public void sendRequestId(string id ){ 
		multiplayerManager.broadcastRequestId(id);
	}
	
	/// <summary>
	/// Records the new level with levelManager, tells peers to load it and loads it here.
	/// </summary>
	public void sendRequestLevel( int level ){ 
		GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
		foreach(GameObject g in tmpads){ 
			g.GetComponent<adController>().closeAds(); 
			Destroy(g);
		} 
		levelManager.getInstance().setLevel(level);
		
		multiplayerManager.broadcastRequestRestart(level);
		Application.LoadLevel(level); 
		
	}
	
	public void recieveRequestLevel( int level ){ 
		requestLevelChange = true;
	}
	
	/// <summary>
	/// Answers a participant's request with this device's current tile count.
	/// </summary>
	public void recieveRequestEndscore(string participant){ 
		multiplayerManager.broadcastEndScore(participant,playerColorCount[playerCol.ToString()]);
	}
	
	/// <summary>
	/// An empty-tile count from the master is stored as the empty score, and it opens this device's
	/// results table if that table is not shown yet.
	/// </summary>
	public void recieveEmptyTiles(int tiles){ 
		bGotEmptyTiles = true; 
		multiplayerScore[transparentColor.ToString()] = tiles; 
		if(!winWindowMultiplayer){ 
			displayWinWindow(); 
		}
	}
	
	/// <summary>
	/// Waits one second after Start before the master sends its environment.
	/// </summary>
	IEnumerator starenviro(){ 
		yield return new WaitForSeconds(1.0f); 
		sendEnviroment(); 
	}

	/// <summary>
	/// msg is [participant id, scene index]. A peer on another level has its rival hidden. A peer
	/// on this level has its rival shown; because GameObject.Find only returns active objects, a
	/// rival hidden earlier is not found, and its details are requested again.
	/// </summary>
	public void recievedmylevel(string[] msg){ 
		string id = msg[0]; 
		int level = int.Parse(msg[1]); 
		int mylevel = levelManager.getInstance().getLevel(); 
		if(level != mylevel){ // disable if its not on my level 
			
			GameObject g = GameObject.Find(id);
			if(g){ 
				g.SetActive(false);
			}
			
		}else{  // enable because its on my level 
			GameObject g = GameObject.Find(id);
			if(g){ 
				g.SetActive(true);
			}
			if(!g){ 
				multiplayerManager.broadcastRequestId(id);
			}
		}
	}

	/// <summary>
	/// Sends the score to the leaderboard listed for this scene; other scenes report nothing, and
	/// the callbacks ignore the result.
	/// </summary>
	private void reportLeaderboard(long score){ 
		int level = Application.loadedLevel; 
		switch(level){ 
		case 1:
			Social.ReportScore(score,"LEADERBOARD_ID_01", delegate (bool success) {
				return ; 
			}); 
			break;
		case 3: 
			Social.ReportScore(score,"LEADERBOARD_ID_02", delegate (bool success) {
				return ;
			}); 
			break;
		case 4:
			Social.ReportScore(score,"LEADERBOARD_ID_03", delegate (bool success) {
				return ;
			}); 
			break;
		case 5: 
			Social.ReportScore(score,"LEADERBOARD_ID_04", delegate (bool success) {
				return ;
			}); 
			break;
		case 6: 
			Social.ReportScore(score,"LEADERBOARD_ID_05", delegate (bool success) {
				return ;
			}); 
			break;
		case 18: 
			Social.ReportScore(score,"LEADERBOARD_ID_06", delegate (bool success) {
				return ;
			}); 
			break;
		case 11: 
			Social.ReportScore(score,"LEADERBOARD_ID_07", delegate (bool success) {
				return ; 
			}); 
			break;
		case 7: 
			Social.ReportScore(score,"LEADERBOARD_ID_08", delegate (bool success) {
				return ;
			}); 
			break;
		case 8: 
			Social.ReportScore(score,"LEADERBOARD_ID_09", delegate (bool success) {
				return ; 
			}); break; 
		case 9: 
			Social.ReportScore(score,"LEADERBOARD_ID_10", delegate (bool success) {
				return ; 
			}); break; 
		case 10: 
			Social.ReportScore(score,"LEADERBOARD_ID_11", delegate (bool success) {
				return ; 
			}); break; 
		case 12: 
			Social.ReportScore(score,"LEADERBOARD_ID_12", delegate (bool success) {
				return ; 
			}); break; 
		case 13: 
			Social.ReportScore(score,"LEADERBOARD_ID_13", delegate (bool success) {
				return ; 
			}); break; 
		case 14: 
			Social.ReportScore(score,"LEADERBOARD_ID_14", delegate (bool success) {
				return ; 
			}); break; 
		case 15: 
			Social.ReportScore(score,"LEADERBOARD_ID_15", delegate (bool success) {
				return; 
			}); break; 
		case 17: 
			Social.ReportScore(score,"LEADERBOARD_ID_09", delegate (bool success) {
				return ;
			}); break; 
		case 16: 
			Social.ReportScore(score,"LEADERBOARD_ID_16", delegate (bool success) {
				return; 
			}); break; 
		case 20: 
			Social.ReportScore(score,"LEADERBOARD_ID_17", delegate (bool success) {
				return; 
			}); break; 
		case 22: 
			Social.ReportScore(score,"LEADERBOARD_ID_18", delegate (bool success) {
				return; 
			}); break; 
		case 23: 
			Social.ReportScore(score,"LEADERBOARD_ID_19", delegate (bool success) {
				return; 
			}); break; 
		default: 
			break; 
		}
	}

	/// <summary>
	/// Creates the MultiplayerSender that Start and the network handlers use. When levelManager
	/// holds an environment for this level, it is packed into the four fields setEnviroment reads
	/// and applied, and the flag is then cleared so it applies once. Ads are closed last.
	/// </summary>
	void OnLevelWasLoaded() { 

		multiplayerManager = new MultiplayerSender();
		if(levelManager.getInstance().getEnviroment()){  
			string[] tmp = new string[4]; 
			tmp[0] = levelManager.getInstance().getNight().ToString();  
			tmp[1] = levelManager.getInstance().getTime().ToString(); 
			tmp[2] = levelManager.getInstance().getPercent().ToString(); 
			tmp[3] = Application.loadedLevel.ToString(); 
			setEnviroment(tmp);
			levelManager.getInstance().setgotEnviroment(false); 
		}
		GameObject[] tmpads = GameObject.FindGameObjectsWithTag("ad");
		foreach(GameObject g in tmpads){ 
			g.GetComponent<adController>().closeAds(); 
			Destroy(g);
		}
	}
	
}
