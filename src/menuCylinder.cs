/*
 * Runs a spinning level-select globe driven by mouse and touch. A press on an object tagged wayout
 * loads the level stored in its reddot, and repeated presses on marken within a short window load
 * level 20. Each load sets the multiplayer preference to "False", sets the level in levelManager
 * and forwards it to plane. Releasing the mouse turns the drag length into a spin about the y or x
 * axis, which is capped and decays every frame. The quarter that the globe's yaw falls in picks
 * the current group.
 */
using System.Runtime.CompilerServices;
using System;
using UnityEngine;

public class menuCylinder : MonoBehaviour
{
    // Fields
    private Ray ray;
    private float distanceToTravel;
    public GameObject myth;
    public GameObject backyard;
    public GameObject oldworld;
    public GameObject superpowers;
    private GameObject target;
    private Camera _cameraMain;
    private RaycastHit hit;
    public GameObject plane;
    private float downx;
    private float downy;
    private Vector3 downpoint;
    private float offset;
    private string strMessage;
    public bool showLevels = false;
    private float widthscale = 5f;
    private float heightscale = 12f;
    private float boxwidthscale = 0.18f;
    private float boxheightscale = 0.15f;
    private group current;
    /// <summary>
    /// Spin speed about y in degrees per second. A value of exactly 2 marks the idle state, in
    /// which the globe turns slowly at 2°/s.
    /// </summary>
    private float xVal = 2f;
    private float yVal;
    private bool touchControl;
    private bool started;
    private bool goleft;
    private bool goright;
    private float upx;
    private float upy;
    private Vector3 uppoint;
    private int tapCount;
    /// <summary>
    /// Seconds left during which marken taps add to tapCount. It starts at 2, so taps right after
    /// Start already count, and Update counts it down.
    /// </summary>
    private float tapTimeWindow = 2f;
    /// <summary>
    /// The length of each new window, opened by the first tap after the old window has run out.
    /// </summary>
    private float tapTimeDelta = 0.5f;
    private int clickCount;
    private Vector3 oldtap;
    private GUIStyle stajl = new GUIStyle();
    private GUIStyle trajlstajl = new GUIStyle();
    private GUIStyle currstajl = new GUIStyle();
    public bool notrial = true;

    // Methods
    public void loadlevel(int s)
    {
        PlayerPrefs.SetString("multiplayer", "False");
        levelManager.getInstance().setLevel(s);
        // DontRequireReceiver lets plane lack a loadlevel handler without raising an error.
        this.plane.SendMessage("loadlevel", s, SendMessageOptions.DontRequireReceiver);
    }

    private void loadlevel(string s)
    {
    }

    private void Start()
    {
        // An int Range excludes 3, so heading is 0, 1 or 2. Heading 0 keeps the starting yaw, and
        // 1 and 2 add roughly 180° and 270°.
        int heading = UnityEngine.Random.Range(0, 3);
        switch (heading)
        {
            case 1:
                base.transform.Rotate(new Vector3(base.transform.rotation.x, 180f, base.transform.rotation.z));
                break;

            case 2:
                base.transform.Rotate(new Vector3(base.transform.rotation.x, 270f, base.transform.rotation.z));
                break;
        }
        this.xVal = 2f;
        Font font = Resources.Load("font") as Font;
        Color gray = Color.gray;
        gray.a = 0.8f;
        UnityEngine.Color red = UnityEngine.Color.red;
        this.trajlstajl.fontSize = 40;
        this.trajlstajl.font = font;
        this.trajlstajl.normal.textColor = gray;
        this.stajl.fontSize = 40;
        this.stajl.font = font;
        this.stajl.normal.textColor = red;
        // The globe always starts on myth, and Update recomputes current from the yaw every frame.
        this.current = group.myth;
        this.target = this.myth;
        // Needs an object tagged MainCamera, since every ray in Update is cast through it.
        this._cameraMain = GameObject.FindWithTag("MainCamera").camera;
    }

    private void trialonly()
    {
        this.strMessage = "Only available in full version";
    }

    private void Update()
    {
        // The pointer is sampled every frame, and the mouse press and release store it as
        // downpoint and uppoint.
        this.downx = Input.mousePosition.x;
        this.downy = Input.mousePosition.y;
        Touch[] touches = Input.touches;
        for (int i = 0; i < touches.Length; i++)
        {
            Touch touch = touches[i];
            this.touchControl = true;
            // started is cleared only by a mouse-button release or by OnDisable, so a touch sets
            // downpoint only while no press is in progress.
            if (touch.phase == TouchPhase.Began)
            {
                if (!this.started)
                {
                    this.started = true;
                    this.downpoint = Input.mousePosition;
                }
                // Each touch casts its ray from its own position.
                this.ray = this._cameraMain.ScreenPointToRay(new UnityEngine.Vector3(touch.position.x, touch.position.y, 10f));
                if (UnityEngine.Physics.Raycast(this.ray, out this.hit))
                {
                    string tag = string.Empty;
                    if (this.hit.transform.tag != string.Empty)
                    {
                        tag = this.hit.transform.tag;
                    }
                    if (tag == "wayout")
                    {
                        this.loadlevel(this.hit.collider.gameObject.GetComponent<reddot>().level);
                    }
                    if (tag == "marken")
                    {
                        // Example: after the window has run out, a first tap sets tapCount to 1
                        // and opens a 0.5 s window; a second tap inside that window makes 2 and
                        // loads level 20.
                        if (this.tapTimeWindow > 0f)
                        {
                            this.tapCount++;
                        }
                        else
                        {
                            this.tapCount = 1;
                            this.tapTimeWindow = this.tapTimeDelta;
                            this.oldtap = this.downpoint;
                        }
                        if (this.tapCount > 1)
                        {
                            this.loadlevel(20);
                        }
                    }
                }
            }
        }
        // The mouse path casts a ray built at the pointer, as the touch path does.
        if (UnityEngine.Input.GetMouseButtonDown(0) && !this.started)
        {
            this.started = true;
            this.downpoint = new UnityEngine.Vector3(this.downx, this.downy, 0f);
            this.started = true;
            this.ray = this._cameraMain.ScreenPointToRay(new UnityEngine.Vector3(this.downx, this.downy, 10f));
            if (UnityEngine.Physics.Raycast(this.ray, out this.hit))
            {
                string tag = string.Empty;
                if (this.hit.transform.tag != string.Empty)
                {
                    tag = this.hit.transform.tag;
                }
                if (tag == "wayout")
                {
                    this.loadlevel(this.hit.collider.gameObject.GetComponent<reddot>().level);
                }
                if (tag == "marken")
                {
                    if (this.tapTimeWindow > 0f)
                    {
                        this.tapCount++;
                    }
                    else
                    {
                        this.tapCount = 1;
                        this.tapTimeWindow = this.tapTimeDelta;
                        this.oldtap = this.downpoint;
                    }
                    // The mouse needs three clicks in the window. Clicks at 3.0, 3.2 and 3.4 s,
                    // after the old window expired, give counts 1, 2 and 3, and the third loads
                    // level 20.
                    if (this.tapCount > 2)
                    {
                        this.loadlevel(20);
                    }
                }
            }
        }
        if (UnityEngine.Input.GetMouseButtonUp(0) && this.started)
        {
            this.started = false;
            this.uppoint = new UnityEngine.Vector3(this.downx, this.downy, 0f);
            this.started = false;
            // xVal becomes the horizontal drag length in pixels, and the sign of downpoint −
            // uppoint sets the direction below. A release at the press point leaves xVal
            // unchanged, so the idle spin goes on.
            if ((this.downpoint.x - this.uppoint.x) > 0f)
            {
                this.xVal = UnityEngine.Mathf.Abs(this.downpoint.x - this.downx);
            }
            if ((this.downpoint.x - this.uppoint.x) < 0f)
            {
                this.xVal = UnityEngine.Mathf.Abs(this.downpoint.x - this.downx);
            }
            if ((this.downpoint.y - this.uppoint.y) > 0f)
            {
                this.yVal = UnityEngine.Mathf.Abs(this.downpoint.y - this.downy);
            }
            if ((this.downpoint.y - this.uppoint.y) < 0f)
            {
                this.yVal = UnityEngine.Mathf.Abs(this.downpoint.y - this.downy);
            }
        }
        if (this.xVal == 2f)
        {
            base.transform.Rotate((Vector3.up * 2f) * Time.deltaTime);
        }
        // A spin is applied only above 70. Example: pressing at x 400 and releasing at 250 spins
        // about up at 150°/s in the release frame. The value is then capped to 120 and decays by 7
        // per second, so the spin stops after about 7 seconds.
        if (this.xVal > 70f)
        {
            if ((this.downpoint.x - this.uppoint.x) > 0f)
            {
                base.transform.Rotate((Vector3.up * this.xVal) * Time.deltaTime);
            }
            if ((this.downpoint.x - this.uppoint.x) < 0f)
            {
                base.transform.Rotate((Vector3.down * this.xVal) * Time.deltaTime);
            }
        }
        if (this.yVal > 70f)
        {
            if ((this.downpoint.y - this.uppoint.y) > 0f)
            {
                base.transform.Rotate((Vector3.right * this.yVal) * Time.deltaTime);
            }
            if ((this.downpoint.y - this.uppoint.y) < 0f)
            {
                base.transform.Rotate((Vector3.left * this.yVal) * UnityEngine.Time.deltaTime);
            }
        }
        if (this.xVal > 120f)
        {
            this.xVal = 120f;
        }
        if (this.yVal > 120f)
        {
            this.yVal = 120f;
        }
        // Decay halts at or below 2 and can stop just under it, after which the exact-2 idle test
        // no longer matches.
        if (this.xVal > 2f)
        {
            this.xVal -= (7f * UnityEngine.Time.deltaTime);
        }
        if (this.yVal > 2f)
        {
            this.yVal -= (7f * Time.deltaTime);
        }
        // This default makes yaws under 90° end on myth even when the quaternion-y test below
        // fails and every later branch is skipped.
        this.current = group.myth;
        // Yaw quarters: [0,90) gives myth, [90,180) backyard, [180,270) oldworld and [270,360]
        // superpowers.
        if (((base.transform.rotation.eulerAngles.y < 90f) && (base.transform.rotation.y >= 0f)))
        {
            this.current = group.myth;
        }
        else if (((base.transform.rotation.eulerAngles.y < 180f) && (base.transform.rotation.eulerAngles.y >= 90f)))
        {
            this.current = group.backyard;
        }
        else if (((base.transform.rotation.eulerAngles.y < 270f) && (base.transform.rotation.eulerAngles.y >= 180f)))
        {
            this.current = group.oldworld;
        }
        else if (((base.transform.rotation.eulerAngles.y <= 360f) && (base.transform.rotation.eulerAngles.y >= 270f)))
        {
            this.current = group.superpowers;
        }
        this.ray = this._cameraMain.ScreenPointToRay(new UnityEngine.Vector3(this.downpoint.x, this.downpoint.y, 10f));
        if (UnityEngine.Physics.Raycast(this.ray, out this.hit))
        {
            string hitName = string.Empty;
            if (this.hit.transform.name != string.Empty)
            {
                hitName = this.hit.transform.name;
            }
        }
        // Once the window has run out, tapCount is set to zero every frame until a new first tap
        // opens another window.
        if (this.tapTimeWindow > 0f)
        {
            this.tapTimeWindow -= Time.deltaTime;
        }
        else
        {
            this.tapCount = 0;
        }
    }

    private void OnDisable()
    {
        // A press whose release comes while the globe is hidden (a panel opened) ends here, so the
        // next press on the globe is taken.
        this.started = false;
    }

    private void OnGUI()
    {
        if (this.showLevels)
        {
        }
    }

    // Nested Types
    private enum group
    {
        myth,
        backyard,
        oldworld,
        superpowers,
        neutral
    }
}
