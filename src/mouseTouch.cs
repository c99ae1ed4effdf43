/*
 * Turns player input into camera moves and game actions. OnGUI draws the on-screen buttons, and
 * Update reads mouse, keyboard and touch input. A press that misses every control goes through
 * checkScreenpos and OnTouchBegan2 to the placement method that tapMode selects: a claim marker, a
 * tower or a trap. Each placement method raycasts from the main camera, branches on the tag of the
 * object it hits, charges credits in gameControl.availableBalls and, in multiplayer, sends the
 * action through MultiplayerSender. Start must run first, because it loads the prefabs, sounds and
 * textures, sizes the prefabs, fills GameObjectPool and caches the camera and game controller that
 * every other method relies on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class mouseTouch : MonoBehaviour
{
 /// <summary>
 /// checkScreenpos adds to this counter on each mouse press or touch start that it handles.
 /// </summary>
 public int tapCount;
 /// <summary>
 /// checkScreenpos copies this value into its tap timer when a new tap sequence begins. Start sets
 /// it to zero.
 /// </summary>
 private float tapTimeDelta;
 private Vector2 clickPosition;
 /// <summary>
 /// Read once in Start to pick the smaller or larger scale and collider radius for the marker and
 /// tower prefabs.
 /// </summary>
 public bool smallmap;
 private RaycastHit hit;
 private GameObject cannonball;
 public GameObject cannonBallPrefab;
 public GameObject markerPrefab;
 public GameObject mosquePrefab;
 public GameObject hallutionFigure;
 private bool firstTime = true;
 private Transform _transform;
 private Transform _cameraTransform;
 private Camera _cameraMain;
 private bool moving;
 /// <summary>
 /// goUp and goDown keep the camera's world y between cameraHeigtMin and this value.
 /// </summary>
 public float cameraHeigtMax;
 public float cameraHeigtMin;
 private Rect rectUp;
 private Rect rectDown;
 private Rect rectShoot;
 private Rect rectBuild;
 private Rect rectTrap;
 private Rect rectJoystick1;
 private Rect rectJoystick2;
 /// <summary>
 /// The local player's colour. buildMosque compares it with foreginColor by their string forms, and
 /// placeMosque compares it with a tower light's colour the same way.
 /// </summary>
 public Color gamerColor;
 /// <summary>
 /// When false, OnGUI draws no controls and Update returns at once. spiderBite and
 /// recievehitbymissileiterator clear it for ten seconds.
 /// </summary>
 public bool displayControls;
 public Material hallution;
 private GameObject pie;
 private bool landscape;
 /// <summary>
 /// checkScreenpos sets this when a press or touch begins. A touch ending clears it, and so does a
 /// pointer over any control. While it stays set, Update walks the controller along the pointer
 /// ray.
 /// </summary>
 private bool keyDown;
 private CharacterController controller;
 public bool night;
 public bool buttons;
 /// <summary>
 /// Shot cooldown. shoot sets it and waitforit clears it one second later.
 /// </summary>
 private bool timeout;
 public string deviceName;
 public bool build;
 public bool trap;
 /// <summary>
 /// Set by OnTouchBegan2 when a press lands inside one of the on-screen control rects, so that the
 /// press is not also treated as a placement.
 /// </summary>
 private bool GUIMatch;
 private float origW = 640;
 private float origH = 320f;
 private float widthscale = 5;
 /// <summary>
 /// heightscale, boxwidthscale and boxheightscale feed the narrow-screen layout of rectJoystick1 in
 /// OnGUI.
 /// </summary>
 private float heightscale = 12;
 private float boxwidthscale = 0.28f;
 private float boxheightscale = 0.15f;
 /// <summary>
 /// Red 40-point centred style for the message label. Start assigns its font and colours.
 /// </summary>
 private GUIStyle stajl = new GUIStyle();
 private GUIStyle invertedstajl = new GUIStyle();
 /// <summary>
 /// placeMosque calls checkAchievements only while this is true. The tourist and pagoda
 /// achievements clear it.
 /// </summary>
 private bool firstAchieviment = true;
 private bool firstLeaderboard = true;
 private bool firstMagnateAchieviment = true;
 private GameObject toggle;
 private bool isEarth = false;
 private GameObject[] elements;
 private GameObject[] balls;
 private float heigtAdder;
 /// <summary>
 /// Fixed pixel rects set in Start. Update tests the pointer against them in GUI coordinates, where
 /// y points down.
 /// </summary>
 private Rect rectJoyLeft;
 private Rect rectJoyRight;
 private GameObject gameState;
 private int screenwidth;
 private int screenheigt;
 /// <summary>
 /// Radius of the second overlap sphere in multiExplosion, which is centred 5 units above this
 /// object.
 /// </summary>
 private float radius = 55;
 private bool displayMessage;
 public bool smallCars;
 public string strMessage;
 public Texture2D background;
 public Texture2D background_selected;
 /// <summary>
 /// Colour used by buildMosque and addSphere. Local placements copy gamerColor into it first.
 /// Because the field is public, any caller that builds in another colour must set it before the
 /// call.
 /// </summary>
 public Color foreginColor;
 public bool gametypemultiplayer;
 /// <summary>
 /// Chooses the control scheme. When true, left clicks place objects, the right button shoots, and
 /// the joysticks stay off after a lockout. When false, OnGUI also acts on raw presses over the
 /// buttons.
 /// </summary>
 public bool isMouseControlled;
 private Ray rayb;
 private bool turnKey;
 private CharacterController character;
 /// <summary>
 /// swichButtonState cycles through these three states: claim, then tower, then trap, then back to
 /// claim.
 /// </summary>
 private enum clickingStates
 {
  claim,
  tower,
  trap,
 }

 ;
 private bool keyMiddleDown;
 private clickingStates tapMode;
 private string strstate;
 /// <summary>
 /// Both values are 90 percent of gameControl.totalPropertyValue in integer arithmetic, so the
 /// result is truncated. A total of 15 gives 13.
 /// </summary>
 private int achivePropertyValue;
 private int magnatePropertyValue;
 public Quaternion shootDirection;
 public Texture2D spider;
 public Texture2D tower;
 public Texture2D claim;
 /// <summary>
 /// Tile ids collected toward the current level's achievement, without duplicates. Start creates
 /// the list, so it begins empty in each scene.
 /// </summary>
 private List<int> listAchivements;
 public int enemiesShot;
 public Texture2D shoottx;
 public Texture2D uptx;
 public Texture2D dowtx;
 /// <summary>
 /// Cooldown for claim markers. placeMarkerBall sets it and noDouble clears it 0.5 s later.
 /// </summary>
 private bool ballTimeout;
 private bool statueFireworks;
 /// <summary>
 /// Start picks this with an integer Random.Range, so mosqueBuildCost is 9 to 11 and shootCost is 3
 /// to 8. The upper bound is exclusive.
 /// </summary>
 private int mosqueBuildCost;
 private int shootCost;
 private GameObject cannonBallnoCameraPrefab;
 private GameObject cannonballexlosion;
 /// <summary>
 /// checkScreenpos clears these at the start of each call, and OnTouchBegan2 sets them. Together
 /// they allow at most one tower and one marker per call.
 /// </summary>
 private bool onlyoneMosque;
 private bool onlyoneMarker;
 private GameObject debrisprefab;
 private GameObject towerExtentprefab;
 private AudioClip errorsound;
 private AudioClip ballsound1;
 private AudioClip ballsound2;
 private AudioClip ballsound3;
 private AudioClip ballsound4;
 private MultiplayerSender multiplayerManager;
 /// <summary>
 /// Position at the last broadcast. sendPositionData sends an update only after the player has
 /// moved more than 20 units from it.
 /// </summary>
 private Vector3 lastposition;
 /// <summary>
 /// In level 2, checkAchievements awards the submarine achievement only when all three flags are
 /// true.
 /// </summary>
 public bool sub1;
 public bool sub2;
 public bool sub3;
 /// <summary>
 /// Set only in level 20. Spawned objects are parented to it so that they stay with the globe.
 /// </summary>
 private GameObject planetEarth;

 /// <summary>
 /// Runs for every GUI event and rebuilds the control rects from the current screen size. Other
 /// methods test against the rects from the latest pass. For example, on a 1280×720 screen
 /// rectShoot starts at (1152, 648) and is about 85 pixels square.
 /// </summary>
 private void OnGUI()
 {



  // The label starts at 0.375 of the screen width and 0 of the height (0.1h − 0.125h would be
  // negative for y) and is one tenth of the screen wide and high.
  if (displayMessage)
   GUI.Label(new Rect(5f * Screen.width / 10f - Screen.width * 0.125f, 1f * Screen.height / 10f - Screen.height * 0.125f, Screen.width / 10f, Screen.height / 10f), strMessage, stajl);

  if (displayControls)
  {
   // Both rects sit at x = 0 and are w/20 square, so their size follows the width. On 1280×720,
   // rectUp starts at y = 342 and rectDown at y = 630, and each is 64 pixels square.
   rectUp = new Rect(1f * Screen.width / 10f - Screen.width * 0.1f, 6f * Screen.height / 10f - Screen.height * 0.125f, Screen.width / 20f, Screen.width / 20f);
   rectDown = new Rect(1f * Screen.width / 10f - Screen.width * 0.1f, 10f * Screen.height / 10f - Screen.height * 0.125f, Screen.width / 20f, Screen.width / 20);
   rectShoot = new Rect(9f * Screen.width / 10f, 9f * Screen.height / 10f, Screen.width / 15f, Screen.width / 15f);
   rectTrap = new Rect(9f * Screen.width / 10f, 6f * Screen.height / 10f - Screen.height * 0.125f, Screen.width / 15f, Screen.width / 15f);

   rectJoystick1 = new Rect(9f * Screen.width / 10f - Screen.width * 0.1f, 7f * Screen.height / 10f - Screen.height * 0.025f,                            2f * Screen.width / 10f, 1f * Screen.width / 10f);
   rectJoystick2 = new Rect(2f * Screen.width / 10f - Screen.width * 0.2f, 7f * Screen.height / 10f - Screen.height * 0.025f, 2f * Screen.width / 10f, 1f * Screen.width / 10f);



   // On narrow screens the first joystick area follows the screen height instead. At 800×480 it
   // starts at (600, 385) and measures about 134×72.
   if (Screen.width < 1000)
    rectJoystick1 = new Rect(0.75f*Screen.width, 10 * Screen.height / heightscale - Screen.height * 0.125f/4, 4*Screen.height *boxwidthscale/4,2*Screen.height*boxheightscale / 2);





   // In touch mode a press inside a rect is also acted on straight from the input state. GUI y
   // runs downward, so the mouse y is flipped before the test.
   if (!isMouseControlled)
   {

    if (Input.GetMouseButtonDown(0))
    {
     Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
     if (rectUp.Contains(mousePos))
      goUp();
     if (rectDown.Contains(mousePos))
      goDown();
     if (rectShoot.Contains(mousePos))
      shoot();

    }
    // RepeatButton fires on every GUI event while held, which gives a continuous climb. Button
    // fires once, on release.
    if (GUI.RepeatButton(rectUp, uptx))
     goUp();
    if (GUI.RepeatButton(rectDown, dowtx))
     goDown();
    if (GUI.Button(rectShoot, shoottx))
     shoot();

   }
   else if (Input.GetMouseButtonDown(0) && Event.current.type == EventType.MouseDown)
   {
    // Taken once, in the press's MouseDown pass, and used up so the mode button below does not
    // switch the mode a second time on release.
    Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
    if (rectTrap.Contains(mousePos))
    {
     swichButtonState();
     Event.current.Use();
    }


   }

   // Only one of these three conditions holds, so a single mode button is drawn. It shows the
   // current mode's icon and advances the mode when pressed.
   if (tapMode == clickingStates.trap)
    if (GUI.Button(rectTrap, spider))
     swichButtonState();
   if (tapMode == clickingStates.tower)
    if (GUI.Button(rectTrap, tower))
     swichButtonState();
   if (tapMode == clickingStates.claim)
    if (GUI.Button(rectTrap, claim))
     swichButtonState();

  }
 }

 /// <summary>
 /// Called by the mode button and by the Enter key in Update.
 /// </summary>
 private void swichButtonState()
 {
  switch (tapMode)
  {
   case clickingStates.claim:
    {
     tapMode = clickingStates.tower;
     break;
    }
   case clickingStates.tower:
    {
     tapMode = clickingStates.trap;
     break;
    }
   case clickingStates.trap:
    {
     tapMode = clickingStates.claim;
     break;
    }
  }
 }

 /// <summary>
 /// msgmove holds the rotation as w, x, y, z in elements 0 to 3 and the position as x, y, z in
 /// elements 4 to 6. Each element is parsed from its ToString with float.Parse, so a non-numeric
 /// element throws, and the number format must match the current culture.
 /// </summary>
 public void shootMulti(object[] msgmove)
 {
  Quaternion rot = new Quaternion();
  Vector3 pos = new Vector3();
  GameObject ball;
  rot.w = float.Parse(msgmove[0].ToString());
  rot.x = float.Parse(msgmove[1].ToString());
  rot.y = float.Parse(msgmove[2].ToString());
  rot.z = float.Parse(msgmove[3].ToString());
  pos.x = float.Parse(msgmove[4].ToString());
  pos.y = float.Parse(msgmove[5].ToString());
  pos.z = float.Parse(msgmove[6].ToString());
  // The ball comes from the pool. The force is scaled by frame time, so at 60 fps it is 3000 ×
  // 0.0167 ≈ 50 along the ball's own z axis. selfDestruct recycles or destroys the ball after 5 to
  // 8 s.
  ball = GameObjectPool.Spawn(cannonBallnoCameraPrefab);
  if (isEarth)
   ball.rigidbody.useGravity = false;

  if (ball)
  {
   ball.transform.position = pos;
   ball.transform.rotation = rot;
   ball.GetComponent<Rigidbody>().mass = 0.01f;
   ball.transform.rotation = rot;
   ball.transform.rigidbody.AddRelativeForce(0, 0, Time.deltaTime * 3000);
   StartCoroutine(selfDestruct(ball, UnityEngine.Random.Range(5f, 8f)));
  }
 }

 /// <summary>
 /// Credits must be strictly greater than shootCost. With a cost of 5, a balance of 5 is refused
 /// and a balance of 6 leaves 1. A shot also sets timeout, which limits firing to one shot per
 /// second.
 /// </summary>
 private void shoot()
 {
  if (!timeout)
  {
   if (gameState.GetComponent<gameControl>().availableBalls > shootCost)
   {
    gameState.GetComponent<gameControl>().availableBalls -= shootCost;
    // Spawned 3 units above the camera and facing the way the camera faces. The launch speed is
    // forward × deltaTime × 2500–3500, which is about 42 to 58 at 60 fps.
    GameObject ball = Instantiate(cannonBallPrefab, _cameraTransform.position + new Vector3(0, 3, 0), (_cameraTransform.rotation)) as GameObject;
    ball.GetComponent<projectile>().buttonControl = buttons;
    ball.transform.rigidbody.velocity = (_cameraTransform.forward * Time.deltaTime * UnityEngine.Random.Range(2500f, 3500f));
    ball.GetComponent<projectile>().target = gameObject;
    if (isEarth)
     ball.rigidbody.useGravity = false;
    if (gametypemultiplayer)
    {
     // The broadcast uses the camera found by the MainCamera tag in Start, with the same 3-unit
     // lift as the local ball.
     multiplayerManager.broadcastShoot(_cameraMain.transform.position + new Vector3(0, 3, 0), _cameraMain.transform.rotation);
    }


    timeout = true;
    StartCoroutine("waitforit");
   }
   else
   {
    strMessage = "Not enough credits";
    audio.PlayOneShot(errorsound);
    StartCoroutine("Message");
    displayMessage = true;
    StartCoroutine("creditsBlink");
   }
  }
 }

 /// <summary>
 /// Does nothing while MoveObject runs. The camera steps up by at most 50 × deltaTime, and only
 /// when there are 20 units of headroom. With a max of 100 and y at 85, it does not move, so the
 /// climb stops about 20 below the max.
 /// </summary>
 private void goUp()
 {
  if (!moving)
  {
   if ((_cameraTransform.position.y + 20) <= cameraHeigtMax)
    _cameraTransform.position = Vector3.MoveTowards(_cameraTransform.position, _cameraTransform.position + new Vector3(0, 20, 0), 50 * Time.deltaTime);
   if (_cameraTransform.position.y >= cameraHeigtMax)
    _cameraTransform.position = new Vector3(_cameraTransform.position.x, cameraHeigtMax, _cameraTransform.position.z);
  }
 }

 /// <summary>
 /// Mirrors goUp. The camera drops only while y − 20 is still at or above cameraHeigtMin, and any
 /// position below the minimum is snapped back up to it.
 /// </summary>
 private void goDown()
 {
  if (!moving)
  {
   if ((_cameraTransform.position.y - 20) >= cameraHeigtMin)
    _cameraTransform.position = Vector3.MoveTowards(_cameraTransform.position, _cameraTransform.position + new Vector3(0, -20, 0), 50 * Time.deltaTime);
   if (_cameraTransform.position.y <= cameraHeigtMin)
    _cameraTransform.position = new Vector3(_cameraTransform.position.x, cameraHeigtMin, _cameraTransform.position.z);
  }
 }

 /// <summary>
 /// Charges nothing and broadcasts nothing. placeMosque does both before calling it. The collider
 /// radius is re-rolled to 10–24 here, which replaces the value Start set on the prefab.
 /// </summary>
 public void buildMosque(Vector3 position)
 {
  GameObject mosque;
  mosque = GameObjectPool.Spawn(mosquePrefab);

  mosque.transform.position = position + new Vector3(0, 1, 0);
  mosque.GetComponentInChildren<Light>().color = foreginColor;
  if (!night)
   mosque.GetComponentInChildren<Light>().enabled = false;

  mosque.transform.GetComponentInChildren<SkinnedMeshRenderer>().renderer.material.color = foreginColor;

  mosque.GetComponent<SphereCollider>().radius = UnityEngine.Random.Range(10f, 24f);

  // Towers in the player's own colour move to the Ignore Raycast layer, so the player's raycasts
  // pass through them. Other players' towers stay on Default, where a hit reaches the minaret case
  // that blocks placement.
  if (foreginColor.ToString() == gamerColor.ToString())
   mosque.layer = LayerMask.NameToLayer("Ignore Raycast");
  else
   mosque.layer = LayerMask.NameToLayer("Default");
  // The tower is recycled or destroyed after 25 to 35 s.
  StartCoroutine(selfDestruct(mosque, UnityEngine.Random.Range(25f, 35f)));
  if (isEarth)
  {
   if (!mosque.GetComponent<sphereGravity>())
    mosque.AddComponent<sphereGravity>();
   mosque.GetComponent<sphereGravity>().enabled = true;
   mosque.transform.parent = planetEarth.transform;
  }
 }

 /// <summary>
 /// The ray keeps its screen-point direction, but its origin moves to the camera position raised by
 /// heigtAdder. An object named "Terrain" is handled as "terrain" whatever its tag is.
 /// </summary>
 private void placeMosque(Vector2 screenPos)
 {
  Vector3 mousePos = new Vector3(screenPos.x, screenPos.y, 1);
  Ray ray = _cameraMain.ScreenPointToRay(mousePos);
  ray.origin = _cameraMain.transform.position + new Vector3(0, heigtAdder, 0);


  if (Physics.Raycast(ray, out hit))
  {
   string u = string.Empty;
   if (hit.transform.tag != string.Empty)
    u = hit.transform.tag;
   if (hit.transform.name == "Terrain")
    u = "terrain";
   switch (u)
   {
    case "tak":
     {
      // Tiles with a Mover in their parents are skipped.
      if (!hit.transform.gameObject.GetComponentInParent<Mover>())
      {
       if (gameState.GetComponent<gameControl>().availableBalls > mosqueBuildCost)
       {
        // A trap on the tile bites first and costs its 20 credits, and then the tower is still
        // built. AttendSpiderBite reads the shared hit field, so it has to run right after this
        // raycast.
        if (hit.collider.GetComponent<tile>().mine)
         AttendSpiderBite(hit.collider.gameObject);
        // foreginColor must be set before buildMosque, which colours the tower from it. Credits
        // are deducted last. Locally the tower sits on the tile's centre, but the broadcast sends
        // hit.point.
        foreginColor = gamerColor;
        buildMosque(hit.transform.position);
        if (gametypemultiplayer)
         multiplayerManager.broadcastPlaceMosque(hit.point, gamerColor);
        if (firstAchieviment)
         checkAchievements(hit.transform.gameObject);
        gameState.GetComponent<gameControl>().availableBalls -= mosqueBuildCost;
       }
       else
       {
        strMessage = "Not enough credits";
        audio.PlayOneShot(errorsound);
        StartCoroutine("Message");
        StartCoroutine("creditsBlink");
        displayMessage = true;
       }
      }

      break;
     }
    case "terrain":
     {
      if (gameState.GetComponent<gameControl>().availableBalls > mosqueBuildCost)
      {


       foreginColor = gamerColor;
       buildMosque(hit.point);
       if (gametypemultiplayer)
        multiplayerManager.broadcastPlaceMosque(hit.point, gamerColor);
       gameState.GetComponent<gameControl>().availableBalls -= mosqueBuildCost;
      }
      else
      {
       strMessage = "Not enough credits";
       audio.PlayOneShot(errorsound);
       StartCoroutine("Message");
       StartCoroutine("creditsBlink");
       displayMessage = true;
      }

      break;
     }
    case "hus":
     {
      break;
     }
    case "minaret":
     {
      // Placement is blocked only by towers whose light colour differs from gamerColor. The
      // blocking area is shown as a sphere scaled to 14.6 × the tower's collider radius, so a
      // radius of 21 gives a scale of 306.6.
      if (hit.collider.gameObject.GetComponentInChildren<Light>().color.ToString() != gamerColor.ToString())
      {
       strMessage = "Access blocked by tower";
       audio.PlayOneShot(errorsound);
       StartCoroutine("Message");
       displayMessage = true;

       GameObject sphere = GameObjectPool.Spawn(towerExtentprefab);
       sphere.transform.position = hit.transform.position;

       if (isEarth)
        sphere.transform.parent = planetEarth.transform;

       float extentScale = 14.6f * hit.transform.GetComponent<SphereCollider>().radius;
       sphere.transform.localScale = new Vector3(extentScale, extentScale, extentScale);
       StartCoroutine(selfDestructin(sphere, 4.5f));
      }
      break;
     }
    case "enemy":
     {
      if (gametypemultiplayer)
       displayEnemyName(hit.transform.name);

      break;
     }
   }
  }
 }

 /// <summary>
 /// The ray starts at the camera's own screen-point origin, with no height offset. A trap costs 5
 /// credits and needs more than 5 in the balance.
 /// </summary>
 private void placeTrap(Vector2 screenPos)
 {
  Vector3 mousePos = new Vector3(screenPos.x, screenPos.y, 1);
  Ray ray = _cameraMain.ScreenPointToRay(mousePos);

  if (Physics.Raycast(ray, out hit))
  {
   string t = string.Empty;
   if (hit.transform.tag != string.Empty)
    t = hit.transform.tag;
   switch (t)
   {
    case "tak":
     {
      // Placing a trap on a tile that already holds one triggers the bite on the player instead of
      // placing a second trap.
      if (!hit.collider.GetComponent<tile>().mine)
      {
       if (gameState.GetComponent<gameControl>().availableBalls > 5)
       {
        StartCoroutine("flickerTile", hit.collider.gameObject);
        hit.collider.GetComponent<tile>().mine = true;
        gameState.GetComponent<gameControl>().availableBalls -= 5;
        if (gametypemultiplayer)
         multiplayerManager.broadcastPlaceSpider(hit.collider.GetComponent<tile>().id);
       }
       else
       {
        strMessage = "Not enough credits";
        audio.PlayOneShot(errorsound);
        StartCoroutine("Message");
        displayMessage = true;
        StartCoroutine("creditsBlink");
       }

      }
      else if (hit.collider.GetComponent<tile>().mine)
      {
       AttendSpiderBite(hit.collider.gameObject);
      }
      break;
     }
    case "hus":
     {
      break;
     }
    case "enemy":
     {
      if (gametypemultiplayer)
       displayEnemyName(hit.transform.name);

      break;
     }
    // Unlike placeMosque, this case blocks on every tower, whatever its colour. The sphere is
    // loaded from Resources, instantiated directly, and destroyed after 4 s.
    case "minaret":
     {
      strMessage = "Access blocked by tower";
      audio.PlayOneShot(errorsound);
      StartCoroutine("Message");
      displayMessage = true;

      GameObject sphere = Resources.Load("towerExtent") as GameObject;
      sphere = Instantiate(sphere, hit.transform.position, _cameraTransform.rotation) as GameObject;


      float extentScale = 14.6f * hit.transform.GetComponent<SphereCollider>().radius;
      sphere.transform.localScale = new Vector3(extentScale, extentScale, extentScale);
      StartCoroutine(selfDestructin(sphere, 4f));
      if (isEarth)
       sphere.transform.parent = planetEarth.transform;

      break;
     }
   }
  }
 }

 /// <summary>
 /// Claim mode. The ray uses the camera position as its origin and the screen point for its
 /// direction.
 /// </summary>
 private void placeMarkerBall(Vector2 screenPos)
 {
  Vector3 mousePos = new Vector3(screenPos.x, screenPos.y, 1);
  Ray ray = _cameraMain.ScreenPointToRay(mousePos);

  ray.origin = _cameraMain.transform.position;

  if (Physics.Raycast(ray, out hit))
  {
   string u = string.Empty;
   if (hit.transform.tag != string.Empty)
    u = hit.transform.tag;
   switch (u)
   {
    case "tak":
     {
      // A trap bites even during the 0.5 s marker cooldown.
      if (hit.collider.GetComponent<tile>().mine)
      {
       AttendSpiderBite(hit.collider.gameObject);
      }
      if (!ballTimeout)
      {
       // Needs more than 1 credit, which means at least 2, and costs 2. Multiplayer sends both the
       // new marker and the tile's new owner id.
       if (gameState.GetComponent<gameControl>().availableBalls > 1)
       {
        ballTimeout = true;
        StartCoroutine("noDouble");
        foreginColor = gamerColor;
        foreginColor = gamerColor;
        addSphere(hit.collider.gameObject);
        gameState.GetComponent<gameControl>().availableBalls -= 2;
        if (gametypemultiplayer)
        {
         multiplayerManager.broadcastAddSphere(hit.collider.gameObject.transform.position, gamerColor);
         multiplayerManager.broadcastNewTileOwner(hit.collider.gameObject.GetComponent<tile>().id);
        }
       }
       else
       {
        strMessage = "Not enough credits";
        audio.PlayOneShot(errorsound);
        StartCoroutine("Message");
        displayMessage = true;
        StartCoroutine("creditsBlink");
       }
      }
      break;
     }
    case "statue":
     {
      // The message goes to the game controller object. DontRequireReceiver means nothing fails if
      // no script handles it.
      gameState.SendMessage("spiderNightmare", SendMessageOptions.DontRequireReceiver);

      break;
     }
    case "car":
     {
      // Needs more than 10 credits and costs 10. The coroutine is started by name with the hit
      // object as its argument.
      if (gameState.GetComponent<gameControl>().availableBalls > 10)
      {
       StartCoroutine("carBonanza", hit.transform.gameObject);
       gameState.GetComponent<gameControl>().availableBalls -= 10;
      }
      else
      {
       strMessage = "Not enough credits";
       audio.PlayOneShot(errorsound);
       StartCoroutine("Message");
       displayMessage = true;
       StartCoroutine("creditsBlink");
      }
      break;
     }
    case "enemy":
     {
      if (gametypemultiplayer)
       displayEnemyName(hit.transform.name);

      break;
     }
    case "minaret":
     {
      GameObject sphere = Resources.Load("towerExtent") as GameObject;
      sphere = Instantiate(sphere, hit.transform.position, _cameraTransform.rotation) as GameObject;
      float extentScale = 14.6f * hit.transform.GetComponent<SphereCollider>().radius;
      sphere.transform.localScale = new Vector3(extentScale, extentScale, extentScale);
      // Unlike the other tower cases, this sphere takes the tower's own mesh colour.
      sphere.renderer.material.color = hit.transform.GetComponentInChildren<SkinnedMeshRenderer>().material.color;
      StartCoroutine(selfDestructin(sphere, 4f));

      strMessage = "Access blocked by tower";
      audio.PlayOneShot(errorsound);
      StartCoroutine("Message");
      displayMessage = true;
      if (isEarth)
       sphere.transform.parent = planetEarth.transform;

      break;
     }
   }
  }
 }

 /// <summary>
 /// Order matters here. The prefabs are scaled and coloured, and their collider radius set,
 /// directly on the loaded assets, and GameObjectPool is cleared and refilled from them. The
 /// gameControl lookup must succeed, because later lines and most other methods read it.
 /// </summary>
 private void Start()
 {
  // Scene index 20 switches on globe mode. In globe mode, spawned objects are parented to the
  // object tagged "marken" and do not use rigidbody gravity.
  if (Application.loadedLevel == 20)
  {
   isEarth = true;
   planetEarth = GameObject.FindGameObjectWithTag("marken");
  }
  multiplayerManager = new MultiplayerSender();
  string mt = string.Empty;
  mt = PlayerPrefs.GetString("multiplayer");
  mt = "True";
  if (mt == "True")
   gametypemultiplayer = true;
  gameObject.AddComponent<AudioSource>();
  errorsound = Resources.Load("error") as AudioClip;
  ballsound1 = Resources.Load("boink01") as AudioClip;
  ballsound2 = Resources.Load("boink02") as AudioClip;
  ballsound3 = Resources.Load("boink03") as AudioClip;
  ballsound4 = Resources.Load("boink04") as AudioClip;
  hallution = Resources.Load("lsd") as Material;
  listAchivements = new List<int>();
  tapMode = clickingStates.claim;
  controller = GetComponent<CharacterController>();
  debrisprefab = Resources.Load("debris") as GameObject;
  markerPrefab = Resources.Load("marking") as GameObject;
  mosquePrefab = Resources.Load("minaret") as GameObject;
  hallutionFigure = Resources.Load("spider") as GameObject;
  towerExtentprefab = Resources.Load("towerExtent") as GameObject;
  cannonBallnoCameraPrefab = Resources.Load("Cannonball") as GameObject;
  background = Resources.Load("background") as Texture2D;
  background_selected = Resources.Load("backgroundsel") as Texture2D;
  spider = Resources.Load("spidertx") as Texture2D;
  claim = Resources.Load("claim") as Texture2D;
  tower = Resources.Load("tower") as Texture2D;
  shoottx = Resources.Load("fireball") as Texture2D;
  uptx = Resources.Load("up") as Texture2D;
  dowtx = Resources.Load("down") as Texture2D;
  screenwidth = Screen.width;
  screenheigt = Screen.height;
  gameState = GameObject.FindWithTag("GameController");
  controller = GetComponent<CharacterController>();
  displayControls = true;
  rectJoyLeft = new Rect(106, 112.6125f, 100, 200);
  rectJoyRight = new Rect(742, 112.6125f, 100, 200);
  tapCount = 0;
  tapTimeDelta = 0f;
  _transform = transform;
  _cameraMain = GameObject.FindWithTag("MainCamera").camera;
  _cameraTransform = Camera.main.gameObject.transform;
  pie = GameObject.FindWithTag("pie");

  Font customfont = Resources.Load("font") as Font;
  stajl.fontSize = 40;
  stajl.font = customfont;
  stajl.normal.textColor = Color.red;
  stajl.alignment = TextAnchor.MiddleCenter;

  invertedstajl.fontSize = 40;
  invertedstajl.font = customfont;
  invertedstajl.normal.textColor = Color.white;
  invertedstajl.alignment = TextAnchor.MiddleCenter;

  magnatePropertyValue = (gameState.GetComponent<gameControl>().totalPropertyValue * 90) / 100;
  achivePropertyValue = (gameState.GetComponent<gameControl>().totalPropertyValue * 90) / 100;
  // From this point on, gametypemultiplayer is gameControl's value, which replaces the value set
  // from mt above.
  gametypemultiplayer = gameState.GetComponent<gameControl>().gametypemultiplayer;
  mosqueBuildCost = UnityEngine.Random.Range(9, 12);
  shootCost = UnityEngine.Random.Range(3, 9);
  // Small maps get marker scale 2 and tower scale 4 with radius 10. Other maps get 3, 7 and 21.
  if (smallmap)
  {
   markerPrefab.transform.localScale = new Vector3(2, 2, 2);
   mosquePrefab.transform.localScale = new Vector3(4, 4, 4);
   mosquePrefab.GetComponent<SphereCollider>().radius = 10f;
  }
  else
  {
   markerPrefab.transform.localScale = new Vector3(3, 3, 3);
   mosquePrefab.transform.localScale = new Vector3(7, 7, 7);
   mosquePrefab.GetComponent<SphereCollider>().radius = 21f;
  }
  if (gametypemultiplayer)
  {
   markerPrefab.GetComponent<markingSphere>().gametypemultiplayer = gametypemultiplayer;
  }
  GameObjectPool.clearup();
  GameObjectPool.Initialize(markerPrefab);
  GameObjectPool.Initialize(mosquePrefab);
  GameObjectPool.Initialize(cannonBallnoCameraPrefab);
  GameObjectPool.Initialize(debrisprefab);
  GameObjectPool.Initialize(towerExtentprefab);

  if (pie)
  {
   pie.GetComponent<MeshRenderer>().materials[0].color = Color.clear;
   // Raises the pie object on taller screens: 5.6 units when the height is 601 to 1000, and 8.6
   // units above 1000. Heights of 600 or less leave it where it is.
   if (Screen.height > 600 && Screen.height <= 1000)
    pie.transform.position = pie.transform.position + new Vector3(0f, 5.6f, 0f);
   if (Screen.height > 1000)
    pie.transform.position = pie.transform.position + new Vector3(0f, 8.6f, 0f);
  }

  if (gametypemultiplayer)
  {
   lastposition = transform.position;
   // Starts the position broadcast loop with a one-second interval.
   StartCoroutine("sendPositionData", 1f);
  }
  markerPrefab.renderer.material.color = gamerColor;
  markerPrefab.GetComponent<Light>().color = gamerColor;
  strMessage = string.Empty;
 }

 /// <summary>
 /// Handles, in order: scroll and keys for height, edge scrolling for rotation, middle-button and
 /// arrow-key movement, and finally the press that checkScreenpos detects.
 /// </summary>
 private void Update()
 {
  if (!displayControls)
   return;



  if (Input.GetAxis("Mouse ScrollWheel") > 0f)
   goUp();

  if (Input.GetAxis("Mouse ScrollWheel") < 0f)
   goDown();
  if (Input.GetMouseButtonDown(1) && isMouseControlled == true)
   shoot();

  Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
  // mousePos uses GUI coordinates with y down, so mousePos.y < h/2 means the upper half of the
  // screen. Holding the pointer in the left or right eighth of that half turns the camera at 20°
  // per second about world y.
  if (Input.mousePosition.x < Screen.width / 8f && mousePos.y < Screen.height / 2f)
   _cameraTransform.transform.Rotate(0, -20 * Time.deltaTime, 0, Space.World); //"Left-Right"
  if (Input.mousePosition.x > Screen.width * 7f / 8f && mousePos.y < Screen.height / 2f)
   _cameraTransform.transform.Rotate(0, 20 * Time.deltaTime, 0, Space.World); //"Left-Right"
  // The top and bottom eighths tilt the camera at 6° per second around its own x axis, except over
  // the shoot button.
  if (Input.mousePosition.y > Screen.height * 7f / 8f && !rectShoot.Contains(mousePos))
   _cameraTransform.transform.Rotate(-6 * Time.deltaTime, 0, 0);
  if (Input.mousePosition.y < Screen.height / 8f && !rectShoot.Contains(mousePos))
   _cameraTransform.transform.Rotate(6 * Time.deltaTime, 0, 0);


  if (Input.GetMouseButtonDown(2))
   keyMiddleDown = true;
  if (Input.GetMouseButtonUp(2))
   keyMiddleDown = false;
  if (Input.GetKey("left"))
   plainMove(new Vector2(-1, 0));
  if (Input.GetKey("right"))
   plainMove(new Vector2(1, 0));

  if (Input.GetKey("up"))
   plainMove(new Vector2(0, 1));

  if (Input.GetKey("down"))
   plainMove(new Vector2(0, -1));
  if (Input.GetKey("page up"))
   goUp();

  if (Input.GetKey("page down"))
   goDown();
  if (Input.GetKeyDown(KeyCode.Return))
   swichButtonState();

  if (keyMiddleDown)
  {
   // The ray's y component is zeroed without renormalising, so movement is horizontal at up to 150
   // units per second and gets slower as the ray points further down.
   rayb = _cameraMain.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1));
   rayb.direction = new Vector3(rayb.direction.x, 0, rayb.direction.z);
   controller.Move(rayb.direction * 150 * Time.deltaTime);
  }

  // Any placement has already run inside checkScreenpos. A zero result only skips the walk below,
  // and since the result is zero whenever there are no touches, the walk runs only on touch input.
  clickPosition = checkScreenpos();
  if (clickPosition == Vector2.zero)
   return;

  // Flipping mousePos.y back gives the raw pointer position, so this ray starts at the pointer.
  rayb = _cameraMain.ScreenPointToRay(new Vector3(mousePos.x, Screen.height - mousePos.y, 1));

  if (rectJoyLeft.Contains(mousePos) || rectJoyRight.Contains(mousePos) || rectDown.Contains(mousePos) || rectUp.Contains(mousePos) || rectShoot.Contains(mousePos))
   keyDown = false;
  if (keyDown)
   controller.Move(rayb.direction * 15 * Time.deltaTime);
 }

 /// <summary>
 /// Handles a mouse press (in mouse mode) and then the first touch. On devices where a touch also
 /// raises mouse button 0, both branches call OnTouchBegan2 in the same frame, and the onlyone
 /// flags let only the first call place a tower or marker. Traps have no such guard. The method
 /// returns the screen position of a touch that began, or zero.
 /// </summary>
 private Vector2 checkScreenpos()
 {
  Vector2 mousePos = new Vector2();
  float timer = 0.5f;
  onlyoneMosque = false;
  onlyoneMarker = false;
  if (Input.GetMouseButtonDown(0) && isMouseControlled == true)
  {
   keyDown = true;
   OnTouchBegan2(Input.mousePosition);
   mousePos = Input.mousePosition;
   if (timer > 0)
    timer -= Time.deltaTime;
   else
    tapCount = 0;
   if (timer > 0)
   {
    tapCount += 1;
   }
   else
   {
    tapCount = 1;
    timer = tapTimeDelta;
   }
  }

  if (Input.touchCount > 0)
  {
   Touch touch = Input.touches[0];
   // A touch that ends stops the walk and re-arms single placement.
   if (touch.phase == TouchPhase.Ended)
   {
    keyDown = false;
    onlyoneMosque = false;
    onlyoneMarker = false;
   }
   if (touch.phase == TouchPhase.Began)
   {
    keyDown = true;
    mousePos = touch.position;
    OnTouchBegan2(touch.position);
    if (timer > 0)
     timer -= Time.deltaTime;
    else
     tapCount = 0;
    if (timer > 0)
    {
     tapCount += 1;
    }
    else
    {
     tapCount = 1;
     timer = tapTimeDelta;
    }
   }
  }
  else
   return Vector2.zero;

  return mousePos;
 }

 /// <summary>
 /// The rects were built in GUI coordinates, so the y value is flipped first. On a 1280×720 screen,
 /// a touch at (20, 60) becomes (20, 660), which falls inside rectDown, so nothing is placed.
 /// </summary>
 private void OnTouchBegan2(Vector2 screenPos)
 {
  GUIMatch = false;
  Vector2 guiPos = new Vector2(screenPos.x, Screen.height - screenPos.y);
  if (rectTrap.Contains(guiPos) || rectDown.Contains(guiPos) || rectUp.Contains(guiPos) || rectShoot.Contains(guiPos) || rectJoystick1.Contains(guiPos)
      || rectJoystick2.Contains(guiPos))
   GUIMatch = true;

  if (!GUIMatch)
  {
   if (tapMode == clickingStates.trap)
    placeTrap(screenPos);

   if (tapMode == clickingStates.tower)
   {
    if (!onlyoneMosque)
    {
     onlyoneMosque = true;
     placeMosque(screenPos);
    }
   }
   if (tapMode == clickingStates.claim)
   {
    if (!onlyoneMarker)
    {
     onlyoneMarker = true;
     placeMarkerBall(screenPos);
    }
   }
  }
 }

 /// <summary>
 /// Works from the scene index. Each achievement is stored under its own PlayerPrefs key, and once
 /// that key exists the level's check is skipped. Social.ReportProgress is called only in
 /// multiplayer, and its callback overwrites the stored value with "Reported".
 /// </summary>
 private void checkAchievements(GameObject rooftile)
 {
  int curlevel = Application.loadedLevel;
  int rtid = rooftile.GetComponent<tile>().id;
  switch (curlevel)
  {
   case 2:
    {
     if (sub1 && sub2 && sub3 && PlayerPrefs.HasKey("BalticSub") == false)
     {
      PlayerPrefs.SetString("BalticSub", "True");
      strMessage = "Submarine hunter achievement completed";
      StartCoroutine("Message");
      displayMessage = true;
      if (gametypemultiplayer)
      {
       Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0, (bool success) =>
        {
         PlayerPrefs.SetString("BalticSub", "Reported");
        });
      }
      PlayerPrefs.Save();
     }

     break;
    }
   // A count above 3 of distinct ids means all four listed tiles in levels 6, 9 and 15.
   case 6:
    {
     if (rtid == 29 || rtid == 561 || rtid == 330 || rtid == 10)
      if (PlayerPrefs.HasKey("StarlinTourist") == false)
      {
       if (!listAchivements.Contains(rtid))
        listAchivements.Add(rtid);
       if (listAchivements.Count > 3)
       {
        strMessage = "Tourist in Berlin achievement completed";
        StartCoroutine("Message");
        displayMessage = true;
        firstAchieviment = false;
        PlayerPrefs.SetString("StarlinTourist", "True");
        PlayerPrefs.Save();
        if (gametypemultiplayer)
        {
         Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0, (bool success) =>
          {
           PlayerPrefs.SetString("StarlinTourist", "Reported");
          });
        }
        PlayerPrefs.Save();
       }
      }

     break;
    }
   case 9:
    {
     if (rtid == 703 || rtid == 535 || rtid == 208 || rtid == 21)
      if (PlayerPrefs.HasKey("FalcondonTourist") == false)
      {
       if (!listAchivements.Contains(rtid))
        listAchivements.Add(rtid);
       if (listAchivements.Count > 3)
       {
        strMessage = "Tourist in London achievement completed";
        StartCoroutine("Message");
        displayMessage = true;
        firstAchieviment = false;
        PlayerPrefs.SetString("FalcondonTourist", "True");
        if (gametypemultiplayer)
        {
         Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0, (bool success) =>
          {
           PlayerPrefs.SetString("FalcondonTourist", "Reported");
          });
        }
        PlayerPrefs.Save();
       }
      }

     break;
    }
   case 15:
    {
     if (rtid == 552 || rtid == 561 || rtid == 783 || rtid == 154)
      if (PlayerPrefs.HasKey("Emorelatourist") == false)
      {
       if (!listAchivements.Contains(rtid))
        listAchivements.Add(rtid);
       if (listAchivements.Count > 3)
       {
        strMessage = "Tourist in Rome achievement completed";
        displayMessage = true;
        StartCoroutine("Message");
        firstAchieviment = false;
        PlayerPrefs.SetString("Emorelatourist", "True");
        if (gametypemultiplayer)
        {
         Social.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100.0, (bool success) =>
          {
           PlayerPrefs.SetString("Emorelatourist", "Reported");
          });
        }
        PlayerPrefs.Save();
       }
      }
     break;
    }
   case 5:
    {
     // Out of the 38 listed ids, more than 20 distinct ones are needed. Ids keep being collected
     // after the key is set, but the award itself happens only once.
     if (rtid == 896 || rtid == 815 || rtid == 739 || rtid == 904 || rtid == 694
           || rtid == 1306 || rtid == 358 || rtid == 777 || rtid == 529 || rtid == 85
           || rtid == 1250 || rtid == 128 || rtid == 277 || rtid == 1285 || rtid == 703
           || rtid == 1561 || rtid == 1506 || rtid == 1247 || rtid == 1429 || rtid == 345
           || rtid == 61 || rtid == 1013 || rtid == 1021 || rtid == 646 || rtid == 894
           || rtid == 1053 || rtid == 1283 || rtid == 490 || rtid == 1255 || rtid == 1403
           || rtid == 1365 || rtid == 822 || rtid == 38 || rtid == 1544 || rtid == 365
           || rtid == 1300 || rtid == 1309 || rtid == 574
      )
     {
      if (listAchivements.Contains(rtid) == false)
       listAchivements.Add(rtid);
      if (listAchivements.Count > 20)
       if (PlayerPrefs.HasKey("Aytattya") == false)
       {
        firstAchieviment = false;
        PlayerPrefs.SetString("Aytattya", "True");
        strMessage = "Ayutthaya pagoda achievement completed";
        StartCoroutine("Message");
        displayMessage = true;
        if (gametypemultiplayer)
        {
         Social.ReportProgress("YOUR_ACHIEVEMENT_ID_5", 100.0, (bool success) =>
          {
           PlayerPrefs.SetString("Aytattya", "Reported");
          });
        }
        PlayerPrefs.Save();
       }
     }

     break;
    }
  }
 }

 /// <summary>
 /// Globe mode places the marker exactly at the position. Elsewhere it floats 1 to 4 units above.
 /// The integer Random.Range(0, 3) returns 0, 1 or 2, which selects one of the first three sounds.
 /// </summary>
 public void addSphere(Vector3 position)
 {
  Color c = foreginColor;
  GameObject sphere;
  sphere = GameObjectPool.Spawn(markerPrefab);
  if (!isEarth)
   sphere.transform.position = position + new Vector3(0f, UnityEngine.Random.Range(1f, 4f), 0f);
  if (isEarth)
   sphere.transform.position = position;
  sphere.light.color = c;
  sphere.renderer.material.color = c;
  sphere.GetComponent<markingSphere>().startExted();
  switch (UnityEngine.Random.Range(0, 3))
  {
   case 0:
    sphere.GetComponent<AudioSource>().clip = ballsound1;
    break;
   case 1:
    sphere.GetComponent<AudioSource>().clip = ballsound2;
    break;
   case 2:
    sphere.GetComponent<AudioSource>().clip = ballsound3;
    break;
   case 3:
    sphere.GetComponent<AudioSource>().clip = ballsound4;
    break;
   default:
    sphere.GetComponent<AudioSource>().clip = ballsound1;
    break;
  }
  sphere.GetComponent<AudioSource>().Play();
  if (sphere.GetComponentInChildren<SkinnedMeshRenderer>())
   sphere.GetComponentInChildren<SkinnedMeshRenderer>().material.color = c;
  // The marker's light is switched on only at night, like the tower lights.
  if (!night)
   sphere.light.enabled = false;
  if (isEarth)
  {
   sphere.rigidbody.useGravity = false;
   sphere.transform.parent = planetEarth.transform;
  }
 }

 public void removeTile(GameObject g)
 {
  Destroy(g);
 }

 /// <summary>
 /// Centred on the blast point. The second pass below works around this object instead.
 /// </summary>
 public void multiExplosion(Vector3 position)
 {
  Instantiate(Resources.Load("Explosion"), position, _cameraTransform.rotation);
  // Roofs, houses and cars within 100 units of the blast get rigidbodies and fall. On the globe
  // they are left as they are so that they stay on the planet.
  Collider[] hitColliders = Physics.OverlapSphere(position, 100f);
  foreach (Collider hitCollider in hitColliders)
  {
   if (hitCollider.tag == "tak" || hitCollider.tag == "hus" || hitCollider.tag == "car")
   {
    if (hitCollider.gameObject.GetComponent<Rigidbody>() == null)
    {
     if (hitCollider.gameObject.GetComponent<ToweHit>() != null)
     {
      hitCollider.gameObject.SendMessageUpwards("buildingHit", SendMessageOptions.DontRequireReceiver);
     }
     else
     {
      if (!isEarth)
      {
       Rigidbody body = hitCollider.gameObject.AddComponent<Rigidbody>();
       if (hitCollider.gameObject.tag == "hus")
        body.mass = 30;
      }
     }
    }
   }
   // Independently of the rigidbody step, each non-static "hus" except "fernseher" has its x and z
   // scale divided by a value from 1.5 to 3.2. A scale of 10 becomes about 3.1 to 6.7.
   if (hitCollider.gameObject.tag == "hus")
    if (!hitCollider.gameObject.isStatic)
     if (hitCollider.gameObject.name != "fernseher")
      hitCollider.gameObject.transform.localScale = new Vector3(hitCollider.gameObject.transform.localScale.x / UnityEngine.Random.Range(1.5f, 3.2f), hitCollider.gameObject.transform.localScale.y,
                                                                hitCollider.gameObject.transform.localScale.z / UnityEngine.Random.Range(1.5f, 3.2f));
  }

  // The second pass also stops the Mover and ferry components on moving roofs and houses near the
  // player.
  Collider[] hitColliders2 = Physics.OverlapSphere(gameObject.transform.position + new Vector3(0, 5, 0), radius);
  foreach (Collider hitCollider in hitColliders2)
  {
   if (hitCollider.gameObject.tag == "tak" || hitCollider.gameObject.tag == "hus")
   {
    if (hitCollider.gameObject.GetComponent<Rigidbody>() == null)
    {
     if (hitCollider.gameObject.GetComponentInParent<Mover>())
     {
      hitCollider.gameObject.GetComponentInParent<Mover>().enabled = false;
      hitCollider.gameObject.GetComponentInParent<ferry>().enabled = false;
     }
     if (hitCollider.gameObject.GetComponent<ToweHit>() != null)
     {
      hitCollider.gameObject.SendMessageUpwards("buildingHit", SendMessageOptions.DontRequireReceiver);
     }
     else
     {
      if (!isEarth)
      {
       Rigidbody body = hitCollider.gameObject.AddComponent<Rigidbody>();
       if (hitCollider.gameObject.tag == "hus")
        body.mass = 30;
      }
     }
    }
   }
  }
 }

 /// <summary>
 /// Each debris piece is placed within 0 to 19 units on every axis from g, then pushed away from g
 /// with a force of 100 to 200 over a radius of 300 to 400.
 /// </summary>
 private IEnumerator explosion(GameObject g)
 {
  for (int t = 0; t < UnityEngine.Random.Range(2, 18); t++)
  {
   GameObject buildingpiece;
   buildingpiece = GameObjectPool.Spawn(debrisprefab);
   buildingpiece.GetComponent<debris>().destry();
   buildingpiece.transform.position = g.transform.position + new Vector3(UnityEngine.Random.Range(0f, 19f), UnityEngine.Random.Range(0f, 19f), UnityEngine.Random.Range(0f, 19f));
   buildingpiece.rigidbody.AddExplosionForce(UnityEngine.Random.Range(100f, 200f), g.transform.position, UnityEngine.Random.Range(300f, 400f));
  }

  yield return new WaitForSeconds(2f);
 }

 public void addSphere(GameObject rooftile)
 {
  addSphere(rooftile.transform.position);
 }

 public void newTileOwner(int id, Color c)
 {
  multiplayerManager.broadcastNewTileOwner(id);
 }

 /// <summary>
 /// The 20 credits are deducted with no balance check, so the total can fall below zero. The shared
 /// hit field supplies the vision's position and the tile id that is broadcast, so callers must
 /// have just raycast onto this tile.
 /// </summary>
 private void AttendSpiderBite(GameObject g)
 {
  g.GetComponent<tile>().mine = false;

  strMessage = "Bitten by spider";
  audio.PlayOneShot(errorsound);
  StartCoroutine("Message");
  displayMessage = true;
  gameState.GetComponent<gameControl>().availableBalls -= 20;
  Handheld.Vibrate();

  StartCoroutine("spiderBite", hit.transform.position);
  hit.collider.GetComponent<tile>().mine = false;
  if (gametypemultiplayer)
   multiplayerManager.broadcastRemoveSpider(hit.collider.GetComponent<tile>().id);
 }

 public void ShowSpark(GameObject g)
 {
  StartCoroutine("sparkControl", g);
 }

 /// <summary>
 /// Each call halves the tower's collider radius again. The spark sphere is scaled from the new
 /// radius, so 20 becomes 10 and gives a scale of 146, and the sphere is destroyed after 7 s.
 /// </summary>
 private IEnumerator sparkControl(GameObject g)
 {
  g.gameObject.GetComponent<SphereCollider>().radius = g.gameObject.GetComponent<SphereCollider>().radius / 2;
  GameObject sphere = Resources.Load("towerExtent") as GameObject;
  sphere = Instantiate(sphere, g.gameObject.transform.position, transform.rotation) as GameObject;
  float extentScale = 14.6f * g.transform.GetComponent<SphereCollider>().radius;
  sphere.transform.localScale = new Vector3(extentScale, extentScale, extentScale);
  sphere.renderer.material = Resources.Load("spark") as Material;
  if (isEarth)
   sphere.transform.parent = planetEarth.transform;
  yield return new WaitForSeconds(7f);
  Destroy(sphere);
 }

 public void multiFire(Vector3 pos)
 {
  // The fire effect is instantiated at pos, facing the camera's rotation, and passed to
  // selfDestruct, which destroys or recycles it after a random 8 to 12 s.
  GameObject g = Instantiate(Resources.Load("fire") as GameObject, pos, _cameraTransform.rotation) as GameObject;
  StartCoroutine(selfDestruct(g, UnityEngine.Random.Range(8f, 12f)));
 }

 private IEnumerator flickerTile(GameObject g)
 {
  // The colour is read when the coroutine starts, so the tile goes back to that colour after its
  // one second of white.
  Color def = g.renderer.material.color;
  g.renderer.material.color = Color.white;
  yield return new WaitForSeconds(1f);
  g.renderer.material.color = def;
 }

 /// <summary>
 /// These caption coroutines only set the text and hide it 4 s later. Whoever starts one must set
 /// displayMessage.
 /// </summary>
 private IEnumerator subtextmaccio()
 {
  strMessage = "The holy mountain peaks are maked by terracces.";
  yield return new WaitForSeconds(4f);
  displayMessage = false;
 }

 private IEnumerator subtextatlantis()
 {
  strMessage = "Greek island Santorini/Thera before the eruption in mid second millennium BCE ";
  yield return new WaitForSeconds(4f);
  displayMessage = false;
 }

 private IEnumerator subtextconstantin()
 {
  strMessage = "Constantinople, nowdays Istanbul, in about 1200AD";
  yield return new WaitForSeconds(4f);
  displayMessage = false;
 }

 private IEnumerator subtextrome()
 {
  strMessage = "Rome in about 200AD";
  yield return new WaitForSeconds(4f);
  displayMessage = false;
 }

 private IEnumerator subtextattahuya()
 {
  strMessage = "Thai capital of Ayutthaya before the destuction in 1767";
  yield return new WaitForSeconds(4f);
  displayMessage = false;
 }

 /// <summary>
 /// Each call runs its own timer. A timer still running from an earlier message can hide a newer
 /// one early.
 /// </summary>
 private IEnumerator Message()
 {
  yield return new WaitForSeconds(4f);
  displayMessage = false;
 }

 /// <summary>
 /// Public way for other code to show a four-second message.
 /// </summary>
 public void notify(string s)
 {
  displayMessage = true;
  strMessage = s;
  StartCoroutine("Message");
 }

 private IEnumerator noDouble()
 {
  yield return new WaitForSeconds(0.5f);
  ballTimeout = false;
 }

 private IEnumerator waitforit()
 {
  yield return new WaitForSeconds(1f);
  timeout = false;
 }

 /// <summary>
 /// The figure spawns 30 units above the bite with its collider and enemy script off. Its Mover
 /// steers toward the camera position as it was at spawn time. For 10 s the controls are hidden and
 /// this object's joysticks are off; the joysticks come back only in touch mode.
 /// </summary>
 private IEnumerator spiderBite(Vector3 hallutionPos)
 {
  GameObject spiderFigure = Instantiate(hallutionFigure, hallutionPos + new Vector3(0, 30, 0), _cameraTransform.rotation) as GameObject;
  spiderFigure.GetComponent<SphereCollider>().enabled = false;
  spiderFigure.GetComponent<enemy>().enabled = false;
  spiderFigure.GetComponent<Mover>().targets = Mover.Targets.Manual;
  spiderFigure.GetComponent<Mover>().targetPosition = _cameraTransform.position;
  spiderFigure.GetComponent<Mover>().targetRotation = Quaternion.LookRotation(_cameraTransform.position - hallutionPos);

  if (spiderFigure.GetComponentInChildren<MeshRenderer>())
   spiderFigure.GetComponentInChildren<MeshRenderer>().material = hallution;
  if (spiderFigure.GetComponentInChildren<SkinnedMeshRenderer>())
   spiderFigure.GetComponentInChildren<SkinnedMeshRenderer>().material = hallution;
  NDDJoystick[] joystickar = GetComponents<NDDJoystick>();
  for (int i = 0; i < joystickar.Length; i++)
   joystickar[i].enabled = false;
  displayControls = false;
  yield return new WaitForSeconds(10f);
  if (!isMouseControlled)
  {
   for (int i = 0; i < joystickar.Length; i++)
    joystickar[i].enabled = true;
  }
  displayControls = true;
  Destroy(spiderFigure);
 }

 private IEnumerator selfDestruct(GameObject g, float t)
 {
  yield return new WaitForSeconds(t);
  if (g) //if the ball was destroyed by explosion before, the it can not be destroyed again
  {
   // Objects with these names go back to the pool and all others are destroyed. The name test
   // assumes pooled copies keep their prefab names.
   switch (g.name)
   {
    case "minaret":
     GameObjectPool.Recycle(g);
     break;
    case "marking":
     GameObjectPool.Recycle(g);
     break;
    case "Cannonball":
     GameObjectPool.Recycle(g);
     break;
    case "police":
     GameObjectPool.Recycle(g);
     break;
    case "towerExtent":
     GameObjectPool.Recycle(g);
     break;

    default:
     Destroy(g);
     break;
   }
  }
 }

 /// <summary>
 /// Always destroys the object, so it is only for objects that were instantiated rather than
 /// spawned from the pool.
 /// </summary>
 private IEnumerator selfDestructin(GameObject g, float t)
 {
  yield return new WaitForSeconds(t);
  Destroy(g);
 }

 private IEnumerator sendPositionData(float t)
 {
  while (true)
  {
   yield return new WaitForSeconds(t);
   // lastposition changes only when a send happens, so small moves add up. Steps of 8 units send
   // on the third check, once the total reaches 24. The y value sent is the camera's height, not
   // this object's.
   if (Vector3.Distance(lastposition, transform.position) > 20)
   {
    multiplayerManager.broadcastPosition(new Vector3(transform.position.x, _cameraMain.transform.position.y, transform.position.z));
    lastposition = transform.position;
   }
  }
 }

 private IEnumerator Freeze(float time)
 {
  // Needs a Mover component on this same object.
  GetComponent<Mover>().enabled = false;
  yield return new WaitForSeconds(time);
  GetComponent<Mover>().enabled = true;
 }

 public void freeze()
 {
  StartCoroutine("Freeze", 10f);
 }

 /// <summary>
 /// Sets moving, which blocks goUp and goDown for the whole move. Lerp and Slerp clamp i at 1, so
 /// the last frame lands exactly on the end pose even if i overshoots. A time of 2 takes about 120
 /// frames at 60 fps.
 /// </summary>
 private IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, Quaternion startRot,
      Quaternion endRot, float time)
 {
  moving = true;
  float i = 0.0f;
  float rate = 1.0f / time;
  while (i < 1.0f)
  {
   i += Time.deltaTime * rate;
   thisTransform.position = Vector3.Lerp(startPos, endPos, i);
   thisTransform.rotation = Quaternion.Slerp(startRot, endRot, i);
   yield return null;
  }
  yield return new WaitForSeconds(0.1f);
  moving = false;
 }

 /// <summary>
 /// Turns gameControl.blink on and off twice over 1.5 s and leaves it off.
 /// </summary>
 private IEnumerator creditsBlink()
 {
  gameState.GetComponent<gameControl>().blink = true;
  yield return new WaitForSeconds(0.5f);
  gameState.GetComponent<gameControl>().blink = false;
  yield return new WaitForSeconds(0.5f);
  gameState.GetComponent<gameControl>().blink = true;
  yield return new WaitForSeconds(0.5f);
  gameState.GetComponent<gameControl>().blink = false;
 }

 /// <summary>
 /// Moves on the ground plane relative to where the camera faces. The right vector (z, 0, −x) turns
 /// forward (0, 0, 1) into (1, 0, 0). Each call moves 10 units and is not scaled by frame time, so
 /// holding a key moves 600 units per second at 60 fps.
 /// </summary>
 private void plainMove(Vector2 realvalue)
 {
  Vector3 forward = _cameraMain.transform.TransformDirection(Vector3.forward);
  forward.y = 0.0f;
  forward = forward.normalized;
  Vector3 right = new Vector3(forward.z, 0, -forward.x);
  float h = realvalue.x * 10f;
  float v = realvalue.y * 10f;
  controller.Move((h * right) + (v * forward));
 }

 public void broadcastDecreaseMinaret(Vector3 pos)
 {
  multiplayerManager.broadcastDecreaseMinaret(pos);
 }

 public void broadcastExplosion(Vector3 pos)
 {
  multiplayerManager.broadcastExplosion(pos);
 }

 /// <summary>
 /// Looks up the hit object's name through MultiplayerSender and shows the returned name as a
 /// message.
 /// </summary>
 public void displayEnemyName(string s)
 {
  strMessage = multiplayerManager.getName(s);
  displayMessage = true;
  StartCoroutine("Message");
 }

 public void broadcastHitByMissile(string s)
 {
  multiplayerManager.broadcastHitByMissile(s);
 }

 public void recievehitbymissile()
 {
  StartCoroutine("recievehitbymissileiterator");
 }

 /// <summary>
 /// Same penalty and ten-second lockout as a spider bite, but with no vision figure. The controls
 /// come back before the joysticks are re-enabled.
 /// </summary>
 private IEnumerator recievehitbymissileiterator()
 {
  strMessage = "Hit by enemy missile";
  audio.PlayOneShot(errorsound);
  StartCoroutine("Message");
  displayMessage = true;
  gameState.GetComponent<gameControl>().availableBalls -= 20;
  Handheld.Vibrate();

  NDDJoystick[] joystickar = GetComponents<NDDJoystick>();
  for (int i = 0; i < joystickar.Length; i++)
   joystickar[i].enabled = false;
  displayControls = false;
  yield return new WaitForSeconds(10f);
  displayControls = true;
  if (!isMouseControlled)
  {
   for (int i = 0; i < joystickar.Length; i++)
    joystickar[i].enabled = true;
  }
 }
}
