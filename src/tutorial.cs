/*
 * Runs a tutorial scene in which captions explain game topics picked from a column of on-screen
 * buttons, and some topics also stage a live demo. Start styles the GUI, hides enemies, dresses
 * the ground and houses with random materials and starts a first prompt. OnGUI redraws the buttons
 * and two caption rows on each call and only records a click in current. Update acts on that
 * request: it marks the chapter in lastone, resets current, refills the caption list and restarts
 * showSubtitles, which puts up two lines every five seconds. The tower and wildfire chapters also
 * place objects through the mouseTouch component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class tutorial : MonoBehaviour
{


	/// <summary>
	/// Topic selectors; neutral means no chapter request is pending, and Update acts only on the
	/// other values.
	/// </summary>
	enum chapter { roof, tower, ball, wildfire, neutral, winconditions, controls, settings, multiplayer }; 
	//
	Rect turtorWindow, turtorWindow2, okWindow;
	Rect btnControls, btnBall, btnWin, btnWildfire, btnSettings, btnRoof, btnTower, btnMultiplayer;
	bool displayMessage = true;
	/// <summary>
	/// Upper and lower caption lines, written by showSubtitles and drawn on every OnGUI call in
	/// turtorWindow and turtorWindow2.
	/// </summary>
	string strMessage = string.Empty;
	string strMessage2 = string.Empty;
	/// <summary>
	/// Button style for the chapter shown last (red text, no background); every other button uses
	/// faqstyle.
	/// </summary>
	GUIStyle style = new GUIStyle ();
	GUIStyle subtitlesstyle = new GUIStyle ();
	//
	public GameObject spider;
	/// <summary>
	/// Public, but Start replaces any Inspector value with the "korp" object from Resources, which
	/// is null if that resource is missing or not a GameObject.
	/// </summary>
	public GameObject korp;
	public Transform temple;
	/// <summary>
	/// Colour of the demo tower in the tower chapter; Start sets it to green.
	/// </summary>
	Color gamerColor;
	public Material daysky;
	Color defaultTile;
	public Material house1;
	public Material house2;
	public Material house3;
	public Material house4;
	public Material house5;
	public Material ground1;
	public Material ground2;
	public Material ground3;
	public Material ground4;
	public GameObject boat;
	public GameObject house;
	public int maxNodeDepth = 5;
	public int maxNodeObjects = 2;
	public int itemsPerAdd = 1;
	/// <summary>
	/// Ground materials; Start picks one of the four for every landscape piece.
	/// </summary>
	Material[] marray;
	/// <summary>
	/// House materials; Start picks one of the five separately for each house.
	/// </summary>
	Material[] mhouse;
	public Material mmat;
	public Material mdefault;
	/// <summary>
	/// Holds the landscape objects first, then Start reuses it for the house objects.
	/// </summary>
	GameObject[] marjen;
	public GameObject buddha1;
	public GameObject buddha2;
	public GameObject buddha3;
	public GameObject firestart1;
	public GameObject firestart2;
	public GameObject firestart3;
	public GameObject firestart4;
	public GameObject firestart5;
	public GameObject firestart6;
	public GameObject firestart21;
	public GameObject firestart22;
	public GameObject firestart23;
	public GameObject firestart24;
	public GameObject firestart25;
	public GameObject firestart26;
	GUIStyle redBack = new GUIStyle ();
	GUIStyle faqstyle = new GUIStyle ();
	GameObject gameState;
	GameObject itemParent;
	RaycastHit hit;
	GameObject thesun;
	Material Nightmaterial;
	GameObject background;
	GameObject skaj;
	public GameObject firsttarget;
	Texture2D backgrundtexture;
	/// <summary>
	/// Eight colours from which each wildfire demo group draws its own colour.
	/// </summary>
	Color[] colors;



	/// <summary>
	/// current is written by OnGUI button clicks and read by Update; lastone lets OnGUI draw the
	/// button of the chapter shown last in the highlight style.
	/// </summary>
	chapter current, lastone; //för att spara undan kapitel efter ett genomgånget kapitel




	/// <summary>
	/// Builds a width by height texture filled with one colour; Apply uploads the pixels set by
	/// SetPixels, so the texture shows them when used as a style background.
	/// </summary>
	private Texture2D MakeTex (int width, int height, Color col)
	{
		Color[] pix = new Color[width * height];
		for (int i = 0; i < pix.Length; i++)
			pix [i] = col;

		Texture2D result = new Texture2D (width, height);
		result.SetPixels (pix);
		result.Apply ();
		return result;
	}

	/// <summary>
	/// Caption lines waiting to be shown; showSubtitles takes two per pass, and each list filled in
	/// this class holds an even count (2 at start, 8 for tower, 24 for interaction).
	/// </summary>
	List<string> subtitles = new List<string> ();

	/// <summary>
	/// Runs once before the first frame: sets up styles and colours, finds scene objects by tag,
	/// hides enemies, starts the opening prompt and dresses the terrain and houses.
	/// </summary>
	void Start ()
	{
		gamerColor = Color.green;
		// With lastone at neutral, no button starts out highlighted.
		lastone = chapter.neutral;
		// Black at half alpha; MakeTex turns it into the see-through backing for the caption, FAQ
		// button and redBack styles.
		Color black50 = Color.black;
		black50.a = 0.5f;
		colors = new Color[8];
		colors [0] = Color.blue;
		colors [1] = Color.cyan;
		colors [2] = Color.gray;
		colors [3] = Color.green;
		colors [4] = Color.magenta;
		colors [5] = Color.red;
		colors [6] = Color.white;
		colors [7] = Color.yellow;
		backgrundtexture = MakeTex (1, 1, black50);
		style.fontSize = 20;

		style.normal.textColor = Color.red;
		faqstyle.fontSize = 20;
		faqstyle.normal.textColor = Color.yellow;
		faqstyle.normal.background = backgrundtexture;
		subtitlesstyle.fontSize = 20;

		subtitlesstyle.normal.textColor = Color.white;
		subtitlesstyle.normal.background = backgrundtexture;


		subtitlesstyle.normal.background = backgrundtexture;


		redBack.fontSize = 30;
		redBack.normal.textColor = Color.blue;
		redBack.normal.background = backgrundtexture;
		redBack.alignment = TextAnchor.MiddleCenter;

		// Scene objects found by tag; day and night read background, skaj and thesun, and only
		// skaj is checked for null there.
		background = GameObject.FindGameObjectWithTag ("projectileCamera");
		skaj = GameObject.FindGameObjectWithTag ("himmel");
		current = chapter.neutral;
		korp = Resources.Load ("korp") as GameObject;
		thesun = GameObject.FindGameObjectWithTag ("sun");
		// Start needs an object tagged GameController that carries gameControl, as that component
		// is used further down without a check.
		gameState = GameObject.FindGameObjectWithTag ("GameController");
		marray = new Material[4];
		marray [0] = ground1;
		marray [1] = ground2;
		marray [2] = ground3;
		marray [3] = ground4;
		mhouse = new Material[5];
		mhouse [0] = house1;
		mhouse [1] = house2;
		mhouse [2] = house3;
		mhouse [3] = house4;
		mhouse [4] = house5;
		marjen = GameObject.FindGameObjectsWithTag ("marken");


		// Every object tagged enemy is deactivated, so no rival is active in the tutorial scene.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("enemy");

		foreach (GameObject rival in enemies) 
		{
			rival.SetActive (false);
		}
	

		// These two entries make one caption pair: the prompt and an empty string fill the two
		// caption rows.
		subtitles.Push (string.Empty);
		subtitles.Push ("Pick a subject above ");
		// Started by name so the StopCoroutine("showSubtitles") calls in Update can stop it; Unity
		// stops a coroutine started with a string only by that same string.
		StartCoroutine ("showSubtitles");
	
		// Random.Range with int arguments excludes the upper bound, so this index is 0 to 3.
		mmat = marray [Random.Range (0, 4)];
		gameState.GetComponent<gameControl> ().winTime = 18000;

		// Every landscape piece gets the one ground material picked above, set on the component
		// before its Generate call.
		foreach (GameObject markan in marjen) {
			markan.GetComponent<MidpointDisplaceLandscape> ().defaultMaterial = mmat;
			markan.GetComponent<MidpointDisplaceLandscape> ().Generate ();
		}


		marjen = GameObject.FindGameObjectsWithTag ("hus");
		foreach (GameObject markan in marjen) {
			// Chosen again for every house, so houses can differ from one another. The index is 0
			// to 4.
			mmat = mhouse [Random.Range (0, 5)];
			markan.renderer.material = mmat;
				
		}

	}
		
	/// <summary>
	/// Unity can call this several times per frame, once per GUI event; the rects are rebuilt from
	/// Screen size on each call so the layout follows resolution changes, and a click only sets
	/// current for Update to act on.
	/// </summary>
	void OnGUI ()
	{
		// Caption rows: x = w/2 − w/3 = w/6, width w/2, height h/9; the upper row's top is 0.9h −
		// h/8 = 0.775h and the lower's 0.875h. At 1920×1080 that gives x 320, width 960, height
		// 120 and tops 837 and 945, so the lower row ends at 1065.
		turtorWindow = new Rect (1f * Screen.width / 2 - Screen.width / 3f, 1 * 9f * Screen.height / 10 - Screen.height * 1f/8, Screen.width / 2, Screen.height / 9f);
		turtorWindow2 = new Rect (1f * Screen.width / 2 - Screen.width / 3f, 1 * 10f * Screen.height / 10 - Screen.height * 1f/8, Screen.width / 2f, Screen.height / 9f);
		// Topic buttons share x = 0.2w and a size of 0.1w by 0.1h; row k sits at k·h/10 − h/8,
		// with k of 2 for Controls, 3 for How to Win, 4 for Multiplayer, 5 for Interaction, 6 for
		// Settings, 7 for Tower and 8 for Wildfire. At 1080 px high Controls tops at 81 and
		// Wildfire at 729.
		btnControls = new Rect (2f * Screen.width / 10f, 2f * Screen.height / 10f - Screen.height * 1f/8, Screen.width / 10f, Screen.height / 10f);
		btnWin = new Rect (2f * Screen.width / 10f, 3f * Screen.height / 10f - Screen.height * 1f/8, Screen.width / 10f, Screen.height / 10f);
		btnRoof = new Rect (2f * Screen.width / 10f, 5f * Screen.height / 10f - Screen.height * 1f/8, Screen.width / 10f, Screen.height / 10f);
		btnSettings = new Rect (2f * Screen.width / 10f, 6f * Screen.height / 10f - Screen.height * 1f/8, Screen.width / 10f, Screen.height / 10f);
		btnTower = new Rect (2f * Screen.width / 10f, 7f * Screen.height / 10f - Screen.height * 1f/8, Screen.width / 10f, Screen.height / 10f);
		btnWildfire = new Rect (2f * Screen.width / 10f, 8f * Screen.height / 10f - Screen.height * 1f/8, Screen.width / 10f, Screen.height / 10f);
		btnMultiplayer = new Rect (2f * Screen.width / 10f, 4f * Screen.height / 10f - Screen.height * 1f/8, Screen.width / 10f, Screen.height / 10f);

		// Both rows are drawn on every call, even when empty; they keep their last text until
		// showSubtitles writes new lines.
		GUI.Label (turtorWindow, strMessage, subtitlesstyle);
		GUI.Label (turtorWindow2, strMessage2, subtitlesstyle);


		// Each button uses style if its chapter was the last one shown and faqstyle otherwise;
		// either branch sets the same chapter in current on click.
		if (lastone == chapter.controls) {
			if (GUI.Button (btnControls, "Controls", style)) {
				current = chapter.controls;

			}
		} else {
			if (GUI.Button (btnControls, "Controls", faqstyle)) {
				current = chapter.controls;

			}
		}

		if (lastone == chapter.winconditions) {
			if (GUI.Button (btnWin, "How to Win", style)) {
				current = chapter.winconditions;

			}
		} else {
			if (GUI.Button (btnWin, "How to Win", faqstyle)) {
				current = chapter.winconditions;

			}
		}

		if (lastone == chapter.wildfire) {
			if (GUI.Button (btnWildfire, "Wildfire", style)) {
				current = chapter.wildfire;

			}
		} else {
			if (GUI.Button (btnWildfire, "Wildfire", faqstyle)) {
				current = chapter.wildfire;

			}

		}

		if (lastone == chapter.settings) {
			if (GUI.Button (btnSettings, "Settings", style)) {
				current = chapter.settings;

			}
		} else {
			if (GUI.Button (btnSettings, "Settings", faqstyle)) {
				current = chapter.settings;

			}

		}

		if (lastone == chapter.tower) {
			if (GUI.Button (btnTower, "Tower", style)) {
				current = chapter.tower;
			}
		} else {
			if (GUI.Button (btnTower, "Tower", faqstyle)) {
				current = chapter.tower;
			}
		}

		if (lastone == chapter.roof) {
			// The Interaction button selects the roof chapter.
			if (GUI.Button (btnRoof, "Interaction", style)) {
				current = chapter.roof;
			}
		} else {
			if (GUI.Button (btnRoof, "Interaction", faqstyle)) {
				current = chapter.roof;
			}
		}


		if (lastone == chapter.multiplayer) {
			if (GUI.Button (btnMultiplayer, "Multiplayer", style)) {
				current = chapter.multiplayer;
			}
		}
		else
		{
			if (GUI.Button (btnMultiplayer, "Multiplayer", faqstyle)) {
				current = chapter.multiplayer;
			}
		}
	}


	/// <summary>
	/// Waits five seconds, then clears any pending chapter request.
	/// </summary>
	IEnumerator resetjustonce ()
	{
		yield return new WaitForSeconds (5f);
		current = chapter.neutral;
	}


	/// <summary>
	/// Each branch sets current back to neutral, so the checks after it fail in the same call; at
	/// most one chapter is handled per frame, and each click is handled once.
	/// </summary>
	void Update ()
	{



		// Every chapter branch keeps this order: record lastone, reset current, stop the running
		// caption coroutine before clearing the list it reads from, refill the list, then restart
		// the coroutine by name.
		if (current == chapter.roof)
		{
			lastone = current;
			current = chapter.neutral;
			StopCoroutine ("showSubtitles");
			subtitles.Clear ();

			// Interaction has 24 entries, 12 pairs: 60 seconds of captions at five seconds per
			// pair, then a final 5 second wait in showSubtitles.
			subtitles.Push (string.Empty);
			subtitles.Push (string.Empty);
			subtitles.Push ("Generally high buildings, famous landmarks and seafront location gives a high revenue.");
			subtitles.Push ("But all buildings don't give the same revenue.");
			subtitles.Push ("This is caused by controlling buildings gives you revenue");
			subtitles.Push ("Note that there is a subtle increase in the pace that credits flows in");
			subtitles.Push ("If you can't afford something a warning is displayed and the credits score flickers.");
			subtitles.Push ("In the upper right corner your current credits are displayed");
			subtitles.Push ("Placing balls, spiders, towers and firing missiles cost you credits.");
			subtitles.Push ("Note that the spider doesn't care if it was you that placed him there, he bites everybody.");
			subtitles.Push ("The player will also be paralysed for a while and all navigation possibilitis are blocked");
			subtitles.Push ("When a player is bitten he lose some credits.");
			subtitles.Push ("If a spider is placed on the rooftile it flickers for a moment");
			subtitles.Push ("You switch between the different actions by clicking on the upper right icon");
			subtitles.Push ("balls, spiders and towers can be placed on a rooftile");
			subtitles.Push (string.Empty);
			subtitles.Push ("The plane that circles around in the sky is also clickable and works like any other tile");
			subtitles.Push ("by tapping on it you put a ball with your colors on top of it.");
		

			subtitles.Push ("A rooftile is the part of the building that you can tap on.");
			subtitles.Push ("this can cause a interesting wildfire chain reaction ");
			subtitles.Push ("with the majority of the adjoining tiles a new ball is created.");
			subtitles.Push ("If a ball is placed in an area where they share the color ");
			subtitles.Push ("balls will be around for about 20 seconds, after that they hatch.");
			subtitles.Push ("If a ball hits a rooftile the color of the ball is transfered to the rooftile.");

			StartCoroutine ("showSubtitles");
				}
		if (current == chapter.controls) {
			lastone = current;
			current = chapter.neutral;
			StopCoroutine ("showSubtitles");
			subtitles.Clear ();
		


			// Controls has 14 entries, 7 pairs, so its captions run for 35 seconds before the
			// final wait.
			subtitles.Push ("If there is a keyboard attached you can use the arrowkeys to move about in the landscape.");
			subtitles.Push ("By clicking/touching the edges of the screen you will turn constantly in that direction.");
			subtitles.Push ("The scrollwheel moves you up and down. PgUp andPgDown on a keybord has the same function");
			subtitles.Push ("and the left button will place a ball/spider/tower on the rooftile the cursor points at.");
			subtitles.Push ("the middle button will move you forward in the landscape");

			subtitles.Push ("If mouse is connected the right mousebutton will fire a missile");
			subtitles.Push (string.Empty);

			subtitles.Push ("The 'fire' button has a big red circle on it, above it is the button where you pick balls/spider/tower");
			subtitles.Push ("and the right one turns your head, the arrowbuttons moves you up in the air.");
			subtitles.Push ("The onscreen touchcontrols has two large circles, the left moves you around in the landscape");
			subtitles.Push (string.Empty);
			subtitles.Push ("but by chosing 'mouse control' all onscreen controls but the ball/spider/tower chooser will disappear.");
			subtitles.Push ("It will still be possible to use mouse and touchcontrols simultaneously ");
			subtitles.Push ("In the settings menu you can choose whether you prefer touch or mouse controls");


			StartCoroutine ("showSubtitles");
		}
		if (current == chapter.tower) {
			lastone = current;
			current = chapter.neutral;
			StopCoroutine ("showSubtitles");
			subtitles.Clear ();
			// Eight lines, four pairs: 20 seconds of captions, then 5 more before showSubtitles
			// resets current.
			subtitles.Push ("When it has been spinnig for about 25 seconds the energy is lost and the tower will fall");
			subtitles.Push ("The outline of the fireglobe display the new bondaries of tower influence.");
			subtitles.Push ("When a missile hits the shield the tower will loose some area of influence");
			subtitles.Push ("All towers are equiped with a defensive shield.");
			subtitles.Push ("If you try a misty globe will appear that outlines the area controlled by the tower.");
			subtitles.Push ("You can't place anything on the tiles closest to a enemy tower.");
			subtitles.Push ("It is constntly rotatation and slowly takes control of the adjoining rooftiles.");
			subtitles.Push ("A tower blocks all your opponents from placing anything in the area it controls.");


			StartCoroutine ("showSubtitles");
			// The mouseTouch component on this object gets gamerColor as foreginColor before
			// buildMosque is called at firsttarget's position; a new click of Tower calls
			// buildMosque again.
			GetComponent<mouseTouch> ().foreginColor = gamerColor;
			GetComponent<mouseTouch> ().buildMosque (firsttarget.transform.position);
		}

		if (current == chapter.wildfire) {
			lastone = current;
			current = chapter.neutral;
			StopCoroutine ("showSubtitles");
			subtitles.Clear ();
		
			// Six lines, three pairs, shown while the two sphere groups below start their demo.
			subtitles.Push ("Pushing the 'wildfire' button again tiggers a new set of balls.");
			subtitles.Push ("If you have a look at the big circle in this level you will see a example of that.");
			subtitles.Push ("The ball that share color with the most tiles and balls close by will eventually win.");
			subtitles.Push ("When two wildfires from different players meet there will be a short battle determing who is strongest. ");
			subtitles.Push ("Then it will clone and place a new ball on top of one of the neutral or enemy tiles.");
			subtitles.Push ("A wildfire is triggered when a ball senses that it has the same color as the majority of the adjoining tiles.");
			// Two groups of six spheres. Each group gets its own random colour, so the two fires
			// may meet as different players. The colour is set before each group's addSphere
			// calls. The int range 0 to 8 gives indices 0 to 7.
			GetComponent<mouseTouch> ().foreginColor = colors [Random.Range (0, 8)];
			// Each addSphere call gets one start object; all twelve are public fields set in the
			// Inspector.
			GetComponent<mouseTouch> ().addSphere (firestart1);
			GetComponent<mouseTouch> ().addSphere (firestart2);
			GetComponent<mouseTouch> ().addSphere (firestart3);
			GetComponent<mouseTouch> ().addSphere (firestart4);
			GetComponent<mouseTouch> ().addSphere (firestart5);
			GetComponent<mouseTouch> ().addSphere (firestart6);
			GetComponent<mouseTouch> ().foreginColor = colors [Random.Range (0, 8)];
			GetComponent<mouseTouch> ().addSphere (firestart21);
			GetComponent<mouseTouch> ().addSphere (firestart22);
			GetComponent<mouseTouch> ().addSphere (firestart23);
			GetComponent<mouseTouch> ().addSphere (firestart24);
			GetComponent<mouseTouch> ().addSphere (firestart25);
			GetComponent<mouseTouch> ().addSphere (firestart26);

			StartCoroutine ("showSubtitles");

		}
		if (current == chapter.settings) {
			lastone = current;
			current = chapter.neutral;
			StopCoroutine ("showSubtitles");
			subtitles.Clear ();

			// Settings has 10 entries, 5 pairs, with no padding strings needed.
			subtitles.Push ("The main menu can always be reached by pressing the escape button.");
			subtitles.Push ("It also changes the balace of the games and the routes wildfires may take.");
			subtitles.Push ("This is useful if the unit has some performance problems.");
			subtitles.Push ("You can also chose to decimate the number of tiles. That will remove about 30 percent of rooftiles.");

			subtitles.Push ("If any of those goals are met the game over screen is displayed.");

			subtitles.Push ("You can set up a time limit and/or a share limit.");

			subtitles.Push ("There are also a few settings you can use to define when the game ends. ");

			subtitles.Push ("By clicking or sweeping in the colorarea you pick your personal color");
			subtitles.Push ("if the game takes place in daylight or at night.");

			subtitles.Push ("By clicking on settings in the main menu you can adjust things like ");
			StartCoroutine ("showSubtitles");
		}

		if (current == chapter.winconditions) {
			lastone = current;
			current = chapter.neutral;
			StopCoroutine ("showSubtitles");
			subtitles.Clear ();
			// Win conditions has 10 entries, 5 pairs, one of them an empty string.
			subtitles.Push (string.Empty);
			subtitles.Push("You can also chose to pursue different Achivements. Click the 'Achivement' button for more info.");
			subtitles.Push ("But in some cases  'wildfires' from different players can follow eachothers steps in perpetuity.");
			subtitles.Push ("Eventually all towers will fall and sooner or later the score will settle.");
			subtitles.Push ("You can still move around and view what happens with the remaining balls and towers.");
			subtitles.Push ("Your score are marked with the nontransparent color.");
			subtitles.Push ("The score is the share of tiles that each placer controls.");	
			subtitles.Push ("A 'Game Over' text is displayed along with s list with the current score. ");
			subtitles.Push ("When any of the set goals are met ");
			subtitles.Push ("In the settings menu you can set up a time limit or a percentage goal.");
		



			StartCoroutine ("showSubtitles");
		}

		if (current == chapter.multiplayer) {
			lastone = current;
			current = chapter.neutral;
			StopCoroutine ("showSubtitles");
			subtitles.Clear ();
		
		
			// Multiplayer has 18 entries, 9 pairs: 45 seconds of captions plus the final 5 second
			// wait.
			subtitles.Push (string.Empty);
			subtitles.Push (string.Empty);
			subtitles.Push ("If you are not logged in to google+ the Achivements will show your highscores and achiements that are recorded locally");
			subtitles.Push ("By comparing the share after just one minute all results are easy to compare and games played swiftly.");

			subtitles.Push ("The Leaderboards are set to record the share of tiles that is controlled after one minute.");
			subtitles.Push ("If you are logged into google+ a \"Leaderboards\" button also appears");

			subtitles.Push ("If you are the last one left  you will be taken to the main menu and the level is closed instantly");
			subtitles.Push ("Due to synchronization delays scores may vary slightly between different players.");

			subtitles.Push ("If you want to connect to a game that you are invited to just press the \"Accept invitation\" button");
			subtitles.Push ("This time your settings will be imposed on all the other players.");


			subtitles.Push ("\"Create invitation\" will let you invite your contacts and some random players.");

			subtitles.Push ("Game settings as day/night and victory conditons as how big share of tiles and the timelimit is taken from a random player.");

			subtitles.Push ("\"Quickgame\" is a match between all players all over the world that has picked the same level and are waiting to connect.");

			subtitles.Push ("In the second column you may choose how you would like to connect.");

			subtitles.Push ("There are no limits to the color you pick. Players may pick the same avatar and the same color.");
			subtitles.Push ("Picking a personal color in the \"Settings\" menu will improve your game experience");

			subtitles.Push ("The first column gives you the opportunity to pick how many people that needs to attend, a level and a avatar ");

			subtitles.Push ("If you are logged into google+  clicking \"Multiplayer\" gives you a few options.");
		
			StartCoroutine ("showSubtitles");
		}
	
	}

	/// <summary>
	/// Shows the list two lines at a time: each pass pops one line for the upper row and one for
	/// the lower, then waits five seconds. Count is checked only after the wait, so the last pair
	/// stays up for 10 seconds before current is set to neutral; the captions themselves are not
	/// cleared.
	/// </summary>
	IEnumerator showSubtitles ()
	{
		do {
			strMessage = subtitles.Pop ();
			strMessage2 = subtitles.Pop ();
			yield return new WaitForSeconds (5f);
		} while (subtitles.Count > 0);

		yield return new WaitForSeconds (5f);
		current = chapter.neutral;
	}

	/// <summary>
	/// Switches the scene to night: loads nightsky and a night water material from Resources, tints
	/// the sun cyan at a random intensity from 0.15 to 0.25, and puts nightsky on the sky object
	/// and on the camera object's Skybox.
	/// </summary>
	void night ()
	{
		Nightmaterial = Resources.Load ("nightsky") as Material;

		// Replaces the public spider field with the spider object from Resources.
		spider = Resources.Load ("spider") as GameObject;

		GameObject water = GameObject.FindGameObjectWithTag ("water");
		// Skipped when no object is tagged water.
		if (water) {
			water.GetComponent<MeshRenderer> ().material = Resources.Load ("Nighttime Simple Water") as Material;
		}

		thesun.light.color = Color.cyan;
		thesun.light.intensity = Random.Range (0.15f, 0.25f);
		if (skaj) {
			skaj.renderer.material = Nightmaterial;
		}

		// GetComponent gives null when the object has no Skybox, so one is added before its
		// material is set.
		Skybox skybox = background.GetComponent<Skybox> ();
		if (skybox == null) {
			skybox = background.AddComponent<Skybox> ();
		}
		skybox.material = Nightmaterial;
	}

	/// <summary>
	/// Counterpart of night: a white sun at a random intensity from 0.65 to 0.85 and daysky on the
	/// sky object and Skybox; the water material and spider are left unchanged.
	/// </summary>
	void day ()
	{
		thesun.light.color = Color.white;
		thesun.light.intensity = Random.Range (0.65f, 0.85f);
		if (skaj) {
			skaj.renderer.material = daysky;
		}
		Skybox skybox = background.GetComponent<Skybox> ();
		if (skybox == null) {
			skybox = background.AddComponent<Skybox> ();
		}

		skybox.material = daysky;
	}





}
