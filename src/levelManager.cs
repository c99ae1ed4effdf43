using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// There is a single instance that survives scene loads. Awake keeps the first one and destroys
/// later copies.
/// </summary>
public class levelManager: MonoBehaviour {
	
	public static  levelManager _levelManager;
	private int score;
	private bool master;
	private int level;
	private bool AcceptLevelChange;
	private bool isInvited;
	public static int GamesPlayed = 0;
	/// <summary>
	/// Colours are keyed by exact value, so a colour has to match to the last float to find its
	/// entry.
	/// </summary>
	Dictionary<Color,int> multiplayercolor = new Dictionary<Color,int>();
	
	
	private int night;
	private int percent;
	private int time;
	private bool gotEnviroment;
	
	private bool bRestarting;
	private bool isGametypeMultiplayer;
	
	/// <summary>
	/// This falls back to a scene search for calls made before Awake has run.
	/// </summary>
	public static levelManager getInstance(){
		if(_levelManager==null){
			_levelManager = GameObject.FindObjectOfType<levelManager>();
		}
		return _levelManager;
	}
	
	public bool getRestarting(){
		return bRestarting;
	}
	
	//how many structures they hit, for statistical reasons 
	public int getScore() { return score; }

	public bool getMaster() { return master; }
	
	public void setScore(int iscore) { score=iscore; }

	public void setMaster() { master=true; }

	public void unsetMaster() { master=false; }
	
	public void setRestarting(bool b) { 
		bRestarting=b; 
	}
	
	//when u and enemy player, who lost most tiles
	public void setWinner(Color c)
	{
		// Only colours registered by addColor are counted, and unknown colours are ignored.
		if(multiplayercolor.ContainsKey(c))
		{
			multiplayercolor[c]=multiplayercolor[c]+1;
		}
	}
	//all the color who lost are add to the highscore in multiplayermode
	public void addColor(Color c)
	{
		if(!multiplayercolor.ContainsKey(c))
		{
			// A colour starts at 0. Adding the same colour again keeps its count.
			multiplayercolor.Add(c,0);
		}
	}
	
	//all the color who lost are add to the highscore in multiplayermode
	public int getColorScore(Color c)
	{
		int score=0;
		// An unknown colour scores 0.
		if(multiplayercolor.ContainsKey(c))
		{ 
			score= multiplayercolor[c];
		}
		return score;
	}

	public void setAcceptLevelChange()
	{
		AcceptLevelChange=true;
	}
	public void unsetAcceptLevelChange()
	{
		AcceptLevelChange=false;
	}
	
	public bool getAcceptLevelChange()
	{
		return AcceptLevelChange;
	}
	
	
	//level to go to in multiplayer, master only
	public void setLevel(int i){ 
		level = i;
	}
	
	//get level for all modes
	public int getLevel(){ 
		return level;
	}
	
	
	// is player host or challanged 
	public void unsetisInvited() { isInvited=false; }
	public void setisInvited() { isInvited=true; }
	public bool getisInvited() { return isInvited; }
	
	
	//getter getting stuff 
	public int getNight(){ return night; }
	public int getPercent(){ return percent; }
	public int getTime(){ return time; }
	public bool getEnviroment(){ return gotEnviroment; }
	
	//setters
	public void setNight(int i){night = i;}
	public void setPercent(int i){ percent = i; }
	public void setTime(int i) { time=i; }
	public void setgotEnviroment(bool b) { gotEnviroment=b; }
	
	
	void Awake() {
		if(_levelManager == null) {
			_levelManager = this;
			// DontDestroyOnLoad works only on a root object, so this component must be on a
			// top-level object.
			DontDestroyOnLoad(gameObject);
		}else {
			// The whole duplicate GameObject is destroyed, including any other components on it.
			Destroy(gameObject);
		}
	}
}
