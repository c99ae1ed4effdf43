/*
 * Drives a projectile with an on-screen virtual joystick. Update reads touches on iPhone and
 * Android and the Fire1 button with the mouse elsewhere. A press that begins inside the grab zone
 * claims the stick, and while it is held OnTouchDown stores the clamped offset from the center in
 * joyTouch. Each frame UpdateJoystick turns that offset into a dead-zone-adjusted axis, scales it
 * by speed and hands it to mover, which turns cameraPivot and pushes the rigidbody. A release sets
 * _enaReset so ResetJoystick zeroes the offset, and OnGUI draws the base and the knob.
 */
using UnityEngine;


public class ProjectileJoystick :MonoBehaviour
{

        /// <summary>
        /// Start overwrites this from the screen size, so the inspector value is replaced.
        /// </summary>
        public Vector2 joystickPosition = new Vector2(235f, 235f);
        public Vector2 speed = new Vector2(2f, 100f);
        public float zoneRadius = 100f;
        public float touchSize = 30f;
        public float deadZone = 20f;
        public bool displayControls;
        public bool turn=false;
        [SerializeField]
        private Vector2 _smoothing = new Vector2(20f, 20f);
        /// <summary>
        /// -1 means no input holds the stick. On touch platforms it stores the owning fingerId, and
        /// in the mouse path it is set to 1.
        /// </summary>
        private int _joystickIndex = -1;
        public Transform cameraPivot;
        public Texture areaTexture;
        public Texture touchTexture;



        
        protected Vector2 joystickAxis; 
        protected Vector2 joystickValue;
        public Vector2 joyTouch;

    
        /// <summary>
        /// This is subtracted from zoneRadius to give the knob's travel limit, and half of it
        /// widens the grab zone. At the default 0, zoneRadius serves as both.
        /// </summary>
        public float touchSizeCoef;

        private Vector2 _joystickCenter ;
        private bool _enaReset = false;
        private bool _enaZoom = false;



        public Vector2 Smoothing
        {
            get { return _smoothing; }
            set
            {
                _smoothing = value;

                // Each smoothing component is kept at 0.1 or more.
                if (_smoothing.x < 0.1f)
                {			
                    _smoothing.x = 0.1f;
                }
                if (_smoothing.y < 0.1)
                {
                    _smoothing.y = 0.1f;
                }
            }
        }



        /*	Unity Methods
* 
*/

        void Start()
        {
            displayControls=true;
            _enaReset = false;
            cameraPivot=GameObject.FindGameObjectWithTag("projectileCamera").transform;

            // For example, 1920x1080 gives a center of x = 1680 and y = 270 + 13.5 = 283.5, in
            // bottom-left screen coordinates.
            joystickPosition.x = 7f * Screen.width / 8f;
            joystickPosition.y = 2f * Screen.height / 8f + Screen.height * 0.05f / 4;
            touchSize = 15;
            // The center is fixed here, so later edits to joystickPosition do not move the stick.
            _joystickCenter = joystickPosition;
        }


        void Update()
        {

            if (Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.Android)
            {
                // Compute touch position with Unity tools
                foreach (Touch touch in Input.touches)
                {

                    // A finger that ends or is cancelled frees the stick before the position check
                    // below, so its final position is not applied.
                    if (touch.phase == TouchPhase.Canceled
                    || touch.phase == TouchPhase.Ended)
                    {
                        if (_joystickIndex == touch.fingerId)
                        {
                            _joystickIndex = -1;
                            _enaReset = true;
                        }
                    }
                    if (_joystickIndex == touch.fingerId)
                        OnTouchDown(touch.position);
                   
                    // The grab test compares squared distances. With zoneRadius 100 and
                    // touchSizeCoef 0, a touch must begin within 100 px of the center.
                    if (touch.phase == TouchPhase.Began)
                        if ((touch
                            .position - _joystickCenter).sqrMagnitude < Mathf.Pow(zoneRadius + touchSizeCoef / 2, 2))
                            _joystickIndex = touch.fingerId;
		      


                    
                }

                // On touch platforms UpdateJoystick runs before the reset, so the frame of release
                // still applies the last offset. The mouse path below resets first.
                UpdateJoystick();

                if (_enaReset)
                {
                    ResetJoystick();
                }
            }
            else
            {
                // Compute mouse position in editor
                if (Input.GetButtonUp("Fire1"))
                {
                    _joystickIndex = -1;
                    _enaReset = true;
                }
                // Joystick management
                if (_joystickIndex == 1)
                    OnTouchDown(Input.mousePosition);

                if (Input.GetButtonDown("Fire1"))
                    if (((Vector2)Input.mousePosition - _joystickCenter).sqrMagnitude < Mathf.Pow(zoneRadius + touchSizeCoef / 2, 2))
                        _joystickIndex = 1;
		     
                // Update joystick
                if (_enaReset)
                {
                    ResetJoystick();
                }
		  

                UpdateJoystick();
            }
        }



        /*	Joystick Methods
	* 
	*/
        void UpdateJoystick()
        {
            // With deadZone 20, zoneRadius 100 and touchSizeCoef 0, joyTouch.x = 60 maps to (60 -
            // 20) / 80 = 0.5, and full travel of 100 maps to 1. When the whole offset passes the
            // dead zone but one component does not, that component is divided by 100 without the
            // dead-zone shift, so x = 10 gives 0.1.
            if (joyTouch.sqrMagnitude > (deadZone * deadZone))
            {
                // Calculate axis
                joystickAxis = Vector2.zero;
                if (Mathf.Abs(joyTouch.x) > deadZone)
                {
                    joystickAxis = new Vector2(
                        (joyTouch.x - (deadZone * Mathf.Sign(joyTouch.x))) / (zoneRadius - touchSizeCoef - deadZone),
                        joystickAxis.y);
                }
                else
                {
                    joystickAxis = new Vector2(
                        joyTouch.x / (zoneRadius - touchSizeCoef),
                        joystickAxis.y);
                }
                if (Mathf.Abs(joyTouch.y) > deadZone)
                {
                    joystickAxis = new Vector2(
                        joystickAxis.x,
                        (joyTouch.y - (deadZone * Mathf.Sign(joyTouch.y))) / (zoneRadius - touchSizeCoef - deadZone));
                }
                else
                {
                    joystickAxis = new Vector2(
                        joystickAxis.x,
                        joyTouch.y / (zoneRadius - touchSizeCoef));

                }
            }
            else
            {
                joystickAxis = new Vector2(0, 0);
            }


            // The default speed (2, 100) turns an axis x of 0.5 into 1.
            Vector2 _axis = new Vector2(speed.x * joystickAxis.x, speed.y * joystickAxis.y);
            joystickValue = _axis;

            mover(_axis);



        }
        // Handle touch interation
        void OnTouchDown(Vector2 position)
        {
            joyTouch = new Vector2(position.x, position.y) - _joystickCenter;
            // Offsets beyond the travel limit keep their direction but are scaled back to length
            // zoneRadius - touchSizeCoef.
            if ((joyTouch / (zoneRadius - touchSizeCoef)).sqrMagnitude > 1f)
            {
                joyTouch.Normalize();
                joyTouch *= (zoneRadius - touchSizeCoef);
            }
        }

        // Reset position of joystick
        void ResetJoystick()
        {
            joyTouch = Vector2.zero;
            _enaReset = false;
        }



        void OnGUI()
        {
                // GUI rectangles measure y from the top while input measures it from the bottom,
                // hence Screen.height minus y.
                GUI.DrawTexture(
                     new Rect(_joystickCenter.x - zoneRadius, Screen.height - _joystickCenter.y - zoneRadius,
                              zoneRadius * 2, zoneRadius * 2),
                            areaTexture, ScaleMode.ScaleToFit, true);

                GUI.DrawTexture(
                     new Rect(_joystickCenter.x + (joyTouch.x - touchSize), Screen.height - _joystickCenter.y - (joyTouch.y + touchSize),
                             touchSize * 2, touchSize * 2),
                             touchTexture, ScaleMode.ScaleToFit, true);

                // NOTE: GUI Really wasn't built for this... so I just flipped the Y which is way dumb.
        }


        /// <summary>
        /// The x value turns cameraPivot by 20 * x * deltaTime degrees about y and adds forward
        /// force along local x. The y value adds vertical force. Both forces are scaled by
        /// deltaTime because this runs every Update.
        /// </summary>
        void mover(Vector2 realvalue)

        {

            Vector3 _direction=new Vector3();
            Vector2 _value = Vector2.zero;

            _value = realvalue;
            _value *= Time.deltaTime;
            _direction = transform.TransformDirection(_direction);

            float _fy = realvalue.x;
            float _fx = realvalue.y;
            cameraPivot.Rotate(0, 20*_value.x , 0);
            // Forward force is added only while the projectile component on this object reports
            // timeisup as false.
            if (!gameObject.GetComponent<projectile>().timeisup)
            {
                //for forward force on projectile
                transform.rigidbody.AddRelativeForce(80 * _fy * Time.deltaTime, 0, 0);
            }            
            //for up and down movement
			transform.rigidbody.AddRelativeForce(0,  2*  _fx * Time.deltaTime, 0);


        }




}
