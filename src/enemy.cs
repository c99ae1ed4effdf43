/*
 * Drives a computer rival that tints itself, moves through a Mover and claims roof tiles by
 * sending buildMosque and addSphere messages to the player object. Start fills a list of valuable
 * roof positions, then a loop picks a random mode every 20 to 40 seconds. Aggressive claims nearby
 * roofs in a burst, defensive visits up to three stored targets and builds near each one, and the
 * third case rescans and lets the Mover pick tiles. Collisions add further, mostly random,
 * actions. Before every message, the rival's colour is first written into the player's
 * mouseTouch.foreginColor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class enemy : MonoBehaviour {
	public enum Enemystate{random,defensive,agressive};
	public Enemystate mode;
	public string Enemyname;
    public GameObject markerPrefab;
    public Color gamerColor;
    public Color emptytileColor;
    public Transform target;

    public float smoothTime = 0.3f;
    float lastX;
	
	private bool isMoving;
    public GameObject cannonBallPrefab;
    private GameObject[] priorityTargets;
    private GameObject[] secondaryTargets;
    private GameObject[] rooftiles;
	private Transform tarPos;
    public Transform targetTransform;

	private CharacterController charcont;
	public bool computerControl = true;
	public float radius = 400;
	public int availableBalls = 10;
	public int ballTrigger=10;
	
	private float movementSpeed = 5.0f;
	private float rotSpeed = 2.0f;
	public float minX=-600, maxX=600;
	public float minZ=-600, maxZ=600;
	#region range 
	private bool Waiter = true;
	private float roofheigt = 33.0f;
	public float ratePerSecond = 0.3f;
	public bool night = false;
	#endregion
	
	private GameObject mosquePrefab;
	private GameObject player;
	private bool ballTimeout=false;
	public bool gametypemultiplayer=false;
	/// <summary>
	/// Holds roof positions gathered by scout, which defensive and startWildfire take as movement
	/// targets.
	/// </summary>
	List<Vector3> valuableTargets;
	string hitobject;
	
	
	
	void Start () {
		valuableTargets = new List<Vector3>();
		player = GameObject.FindGameObjectWithTag("Player");
		// The rival's own starting position is the first entry, so the list is not empty right
		// after Start.
		valuableTargets.Add(gameObject.transform.position);
		secondaryTargets = GameObject.FindGameObjectsWithTag("PlayerSpawn");
		priorityTargets = GameObject.FindGameObjectsWithTag("highpriority");
        foreach (MeshRenderer c in transform.GetComponentsInChildren<MeshRenderer>())
        {
            // Reading material gives each renderer its own material instance, so tinting one rival
            // leaves shared materials unchanged.
            c.renderer.material.color = gamerColor;
        }
		foreach (SkinnedMeshRenderer c in transform.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            c.renderer.material.color = gamerColor;
        }
		mode=Enemystate.random; 
        scout();
        StartCoroutine(newmode());

	}
    
    
	void newMode(){
		// The integer overload of Random.Range excludes the upper bound, so tmp is 0, 1 or 2 and
		// each of the three cases is equally likely.
		int tmp = Random.Range(0,3);
		switch (tmp){
			case 0:	//agressive mode start wildfire, capture as much as possible
			mode = Enemystate.agressive;
			gameObject.GetComponent<Mover>().targets = Mover.Targets.Manual;
			gameObject.GetComponent<Mover>().targetPosition =player.transform.position;
			StartCoroutine(startWildfire());
			break;
			case 1:	//defensive mode
			gameObject.GetComponent<Mover>().targets = Mover.Targets.Manual;
			StartCoroutine(defensive());
			break;
			default://strategic mode scanning the most valfull rooftiles to be captered
			scout();
			gameObject.GetComponent<Mover>().targets = Mover.Targets.Tiles;
			break;
		}
	}
    
    
    private void scout()
    {
			Collider[] hitColliders = Physics.OverlapSphere(gameObject.transform.position, 500.0f);
			bool weDone=false;
			foreach (Collider c in hitColliders)
			{
				// The tag test runs before GetComponent<tile>(), so only roof colliders are read
				// as tiles. A roof with propertyValue 10 qualifies and one with 9 does not, and
				// positions already in the list are not added again.
				if (!weDone && c.tag=="tak" && c.gameObject.GetComponent<tile>().propertyValue>9 && !valuableTargets.Contains(c.gameObject.transform.position) )
				{
					
					valuableTargets.Push(c.gameObject.transform.position);
				}
			}
    }
    
    
	IEnumerator defensive(){
		// This takes up to three targets from the list; once it is empty the rival keeps its
		// current target.
		if(valuableTargets.Count > 0) gameObject.GetComponent<Mover>().targetPosition =valuableTargets.Pop();
		yield return new WaitForSeconds(2);
		buildMosqueCloseby();
		if(valuableTargets.Count > 0) gameObject.GetComponent<Mover>().targetPosition =valuableTargets.Pop();
		yield return new WaitForSeconds(2);
		buildMosqueCloseby();
		if(valuableTargets.Count > 0) gameObject.GetComponent<Mover>().targetPosition =valuableTargets.Pop();
		yield return new WaitForSeconds(2);
		buildMosqueCloseby();
		gameObject.GetComponent<Mover>().targets = Mover.Targets.Tiles;
		newMode();
	}
    
    
    void buildMosqueCloseby()
    {
        // The search centre is placed at height 20, so the 200-unit sphere sits around roof level
        // whatever the rival's own height.
        Collider[] hitColliders = Physics.OverlapSphere(new Vector3(gameObject.transform.position.x, 20.0f, gameObject.transform.position.z), 200.0f);
        bool weDone = false;
        foreach (Collider c in hitColliders)
        {
            // Once the first roof not controlled by this rival is found, weDone blocks the rest,
            // so each call requests at most one mosque.
            if (!weDone && c.tag == "tak" && c.gameObject.GetComponent<tile>().controlledBy != gameObject.ToString())
            {
                weDone = true;
                player.GetComponent<mouseTouch>().foreginColor = gamerColor;
                player.SendMessage("buildMosque", c.gameObject.transform.position, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    
	IEnumerator startWildfire(){
		if(valuableTargets.Count > 0) gameObject.GetComponent<Mover>().targetPosition =valuableTargets.Pop();
		yield return new WaitForSeconds(4);
		Ray r = new Ray();
		Collider[] collidersAir = Physics.OverlapSphere(gameObject.transform.position, 300.0f);
		int roofs=0,changedroof=0;
		foreach (Collider c in collidersAir){
			if(c.tag=="tak"){roofs++;}
		}
		// With 7 roofs found, roofs becomes 5. Claims go on while changedroof runs from 0 to 5, so
		// up to 6 roofs not owned by this rival receive addSphere.
		roofs-=2;
		foreach (Collider c in collidersAir){
			
			if(roofs>=changedroof && c.tag=="tak" && c.gameObject.GetComponent<tile>().controlledBy!=gameObject.ToString() ){
				changedroof++;
				player.GetComponent<mouseTouch>().foreginColor = gamerColor;
				player.SendMessage("addSphere",c.gameObject,SendMessageOptions.DontRequireReceiver);
			}
		}
		// Tile targeting takes over for ten seconds before the next mode is chosen.
		gameObject.GetComponent<Mover>().targets = Mover.Targets.Tiles;
		yield return new WaitForSeconds(10);
		newMode();
	}
	IEnumerator resetTimer(){
		yield return new WaitForSeconds(10);
		Waiter=true;
	}
	
	/// <summary>
	/// This runs for the rival's whole life. defensive and startWildfire also call newMode when
	/// they finish, so a mode can change sooner than this timer.
	/// </summary>
	IEnumerator newmode(){
		while(true){
			yield return new WaitForSeconds(Random.Range(20f, 40.0f));
			newMode();
		}
	}
	
	/// <summary>
	/// Unity runs OnCollisionEnter as a coroutine when it returns IEnumerator. The enabled check
	/// keeps a disabled rival from reacting to hits.
	/// </summary>
	IEnumerator OnCollisionEnter(Collision hit){
		//assault
		if(GetComponent<enemy>().enabled==false){yield break;}
		hitobject=hit.gameObject.tag;
		if(hitobject=="hus"){
			// Touching a house lifts the rival 10 units by setting its position directly.
			transform.position = transform.position + new Vector3(0.0f,10.0f,0.0f);
		}//just building stuff
		
		if(hitobject=="tak"){
			// A mined tile freezes the Mover for 10 seconds and clears the mine, so each mine
			// triggers once.
			if(hit.collider.GetComponent<tile>().mine){StartCoroutine(Freeze( 10.0f));hit.collider.GetComponent<tile>().mine=false;}
			// Values run from 0 to 9. A 1 does nothing, a 5 requests a mosque on an own or unowned
			// tile, a 7 lays a mine, and the other seven values try to claim the tile.
			switch (Random.Range(0, 10)) {
        	case 1:
				//bridge
				break;
        	case 5:
				
				if(hit.gameObject.GetComponent<tile>().controlledBy==gamerColor.ToString() || hit.gameObject.GetComponent<tile>().controlledBy==string.Empty )
				{
					player.GetComponent<mouseTouch>().foreginColor = gamerColor;
					player.SendMessage("buildMosque",hit.gameObject.transform.position,SendMessageOptions.DontRequireReceiver);
				}
            		 break;
        	case 7:
				hit.collider.GetComponent<tile>().mine=true;
            		break;
		    default:
				// ballTimeout, cleared by noDouble after one second, allows at most one addSphere
				// per second from collisions.
				if(!ballTimeout){
					player.GetComponent<mouseTouch>().foreginColor = gamerColor;
					player.SendMessage("addSphere",hit.gameObject,SendMessageOptions.DontRequireReceiver);
					ballTimeout = true;
					StartCoroutine(noDouble());
				}
            		break;
        	}
		}
		
		if (hit.transform.tag == "car")
		{
			transform.rigidbody.AddForce(0,60,0);
		}
	
		if (hit.transform.tag == "kub")
		{
			transform.rigidbody.AddForce(0,60,0);
		}	
		if (hit.transform.tag == "minaret")
		{
			// Ownership is judged by the colour string of the minaret's first skinned mesh. A
			// foreign minaret sends the rival backwards and turns it around.
			string minaretcol = hit.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color.ToString();
			
			if(minaretcol!=gamerColor.ToString())
			{		
				//attack
			 	transform.rigidbody.velocity = (-transform.forward) * Time.deltaTime * 2000.0f;
				transform.forward = -transform.forward;
			}
		}
		yield return null;
	}	
	public void freeze(){
		StartCoroutine(Freeze(10.0f));
	}
	
	private Vector3 getRandomPosition()
	{
		// X and Z fall within the configured bounds, and the height lies between 22 and 30.
		float posX = Random.Range(minX,maxX);
		float posY = Random.Range(22.0f,30.0f);
		float posZ = Random.Range(minZ,maxZ);
		
		return new Vector3(posX, posY, posZ);
	}
	IEnumerator selfDestructin(GameObject g,float time){
		yield return new WaitForSeconds(time);
		Destroy(g);
	}
	IEnumerator noDouble(){
		yield return new WaitForSeconds(1);
		ballTimeout=false;
	}
	IEnumerator Freeze(float time)
	{
		// Disabling the Mover halts the rival. If two freezes overlap, the first one to end
		// re-enables the Mover.
		GetComponent<Mover>().enabled=false;
		yield return new WaitForSeconds(time);
		GetComponent<Mover>().enabled=true;
		
	}
	/// <summary>
	/// Each coordinate falls in about -0.9 to 1, and a sample is kept only inside the unit 4-ball.
	/// The quaternion rotation formulas then give a unit vector, because a² + b² + c² equals d²
	/// divided by d², which is 1.
	/// </summary>
	public static Vector3 RandomVector3()
    {
        double x, y, z, w;
        do
        {
            x = -1.0f + Random.Range(0.1f, 2.0f);
            y = -1.0f + Random.Range(0.1f, 2.0f);
            z = -1.0f + Random.Range(0.1f, 2.0f);
            w = -1.0f + Random.Range(0.1f, 2.0f);
        } while (x * x + y * y + z * z + w * w >= 1.0);

        double d = x * x + y * y + z * z + w * w;
        double a = 2.0 * (y * w + x * z) / d;
        double b = 2.0 * (z * w - x * y) / d;
        double c = (x * x + w * w - y * y - z * z) / d;

        return new Vector3((float)a, (float)b, (float)c);
    }
	
}
