/*
 * Turns Google Play Games real-time room callbacks and peer messages into actions in the running
 * Unity scene. Room callbacks record setup progress and connection flags, and on a successful
 * connection they pick a role from levelManager's invited and master flags. Each incoming byte
 * message goes from OnRealTimeMessageReceived to ReadFromBytes, which reads an Int32 opcode, then
 * that opcode's fields, and passes them to a recieve* method. Most of those methods find the
 * GameController or Player object by tag, cache it, and forward the data by SendMessage with
 * DontRequireReceiver, often packed as a string array. MSender is only created inside
 * OnRoomConnected on success, so the opcodes that send replies depend on that call having happened
 * first.
 */
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using System.Collections.Generic;
using System.IO;


/// <summary>
/// Multiplayer listener.
/// </summary>
public class MultiplayerListener : RealTimeMultiplayerListener
{

    /// <summary>
    /// Lifecycle states for a match; the current value lives in mGameStatus and is read through
    /// Status.
    /// </summary>
    public enum GameStatus
    {
        SettingUp,      /// The game is being set up.
        Playing,        /// The game started. Gameplay is in progress.
        Finished,       /// The game finished (concluded by victory for one player).
        SetupFailed,    /// The game initialization process failed for some reason.
        Aborted         /// The game was aborted, e.g. because a player left in the middle of the game.
    }

    /// <summary>
    /// Our local singleton.
    /// </summary>
    static MultiplayerListener sInstance = null;




    /// <summary>
    /// Mirrors the success flag passed to OnRoomConnected and is cleared again in OnLeftRoom.
    /// </summary>
    public bool m_roomLoaded = false;

    /// <summary>
    /// A single flag, not a count: OnPeersConnected sets it and any OnPeersDisconnected call clears
    /// it, whichever peers are named.
    /// </summary>
    public bool m_peerConnected = false;




    /// <summary>
    /// The progress of room setup
    /// </summary>
    public float m_roomProgress = 0.0f;



    /// <summary>
    /// Flag to indicates that message has been received
    /// </summary>
    public bool m_messageReceived = false;

    /// <summary>
    /// The message received.
    /// </summary>
    public string m_message = string.Empty;

    /// <summary>
    /// Set in recieveMaster; the rest of this class reads the host role from
    /// levelManager.getMaster() instead.
    /// </summary>
    private bool bMaster = false;

    /// <summary>
    /// Created only in OnRoomConnected when the room connects; recieveMaster and the requestMinMax
    /// case call it.
    /// </summary>
    private MultiplayerSender MSender;

	public int night = 0;
	public int time = 0;
	public int percent = 0;
	private List<GameObject> _tiles = new List<GameObject>();
	private List<GameObject> _enemies = new List<GameObject>();


	public bool bEnviroment;


    /// <summary>
    /// player and gameState are filled lazily with FindWithTag the first time a handler needs them,
    /// then reused on later calls.
    /// </summary>
    public GameObject player;
    public GameObject gameState;


    private GameStatus mGameStatus = GameStatus.SettingUp;
    private Color mycolor;
    private GameObject maincamera;
    public float mRoomSetupProgress = 0.0f;
    private string myId;

    public void OnRoomSetupProgress(float percent)
    {
        m_roomProgress = percent;
    }

    /// <summary>
    /// Does nothing beyond storing the flag when success is false. On success the levelManager
    /// flags choose one of three paths: invited players wait for packets; a player that is neither
    /// invited nor host only broadcasts an assignment and loads nothing; the host broadcasts a
    /// restart for its level and loads it.
    /// </summary>
    public void OnRoomConnected(bool success)
    {
        m_roomLoaded = success;

        if (success)
        {
            MSender = new MultiplayerSender();


            bool isInvited = levelManager.getInstance().getisInvited();

            bool localmaster = levelManager.getInstance().getMaster();
            if (!isInvited && !localmaster)
            {
                MSender.broadcastAssignedMaster();
            }


            // Example: host with level 3 and not invited sends a restart carrying 3, then loads
            // scene index 3 locally.
            if (localmaster && !isInvited)
            {
                int level = levelManager.getInstance().getLevel();
                MSender.broadcastRequestRestart(level);
                Application.LoadLevel(level);

            }



        }
    }


    /// <summary>
    /// Leaving drops the host role in levelManager before returning to the "menu" scene, so a later
    /// room starts without it.
    /// </summary>
    public void OnLeftRoom()
    {
        m_roomLoaded = false;
		levelManager.getInstance ().unsetMaster ();
        Application.LoadLevel("menu");
    }

    public void OnPeersConnected(string[] participantIds)
    {
        m_peerConnected = true;
    }

    /// <summary>
    /// The participant ids are forwarded unchanged as participantLeft; the connection flag is not
    /// touched here.
    /// </summary>
    public void OnPeersLeft(string[] participantIds)
    {
        if (gameState == null)
        {
            gameState = GameObject.FindWithTag("GameController");
        }
        gameState.SendMessage("participantLeft", participantIds, SendMessageOptions.DontRequireReceiver);
    }

    public void OnPeersDisconnected(string[] participantIds)
    {
        m_peerConnected = false;
    }


	/// <summary>
	/// Bounds check for level indices that arrive over the network. Example: with levelCount 5,
	/// indices 0 to 4 pass, while -1 or 5 are rejected before any LoadLevel call.
	/// </summary>
	private static bool isValidLevel(int level) {
		return level >= 0 && level < Application.levelCount;
	}

	/// <summary>
	/// Invalid level indices make it return with no effect. Otherwise the values are packed as
	/// strings in the order night, time, percent, level.
	/// </summary>
	private void recieveEnviroment(int inight, int itime, int ipercent,int level) {

		if (!isValidLevel(level))
			return;

		string[] Senviroment = new string[4];
		Senviroment [0] = inight.ToString();
		Senviroment [1] = itime.ToString();
		Senviroment [2] = ipercent.ToString();
		Senviroment [3] = level.ToString ();
        

		// Example: local scene is 2 and the packet says 3, so the values are stored in
		// levelManager with gotEnviroment set and scene 3 is loaded. If the packet says 2, there
		// is no reload and only the SendMessage below applies them.
		if (level != Application.loadedLevel) {
			levelManager.getInstance ().setgotEnviroment (true);
            levelManager.getInstance().setNight(inight);
            levelManager.getInstance ().setTime (itime);
            levelManager.getInstance().setPercent(ipercent);
            Application.LoadLevel(level);
		}
		// Unlike the cached gameState used elsewhere, every object tagged GameController receives
		// setEnviroment.
		GameObject[] gameControllers = GameObject.FindGameObjectsWithTag("GameController");
		foreach(GameObject g in gameControllers)
			g.SendMessage("setEnviroment",Senviroment,SendMessageOptions.DontRequireReceiver);

	}

    /// <summary>
    /// Only slots 0 (tile id) and 1 (sender id) are filled; slots 2 and 3 stay null.
    /// </summary>
    public void recievenewTileOwner(int tileid, string senderid)
    {
        string[] tileids = new string[4];
        tileids[0] = tileid.ToString();
        tileids[1] = senderid;
        if (gameState == null)
        {
            gameState = GameObject.FindWithTag("GameController");
        }
        gameState.SendMessage("multiplayerChangeTileColor", tileids, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// The position is passed to the Player object as multiExplosion.
    /// </summary>
    public void recieveexplosion(Vector3 pos)
    {
        if (player == null)
        {
            player = GameObject.FindWithTag("Player");
        }
        player.SendMessage("multiExplosion", pos, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Same lookup as recieveexplosion, forwarding the position as multiFire.
    /// </summary>
    public void recievesetOffFire(Vector3 pos)
    {
        if (player == null)
        {
            player = GameObject.FindWithTag("Player");
        }
        player.SendMessage("multiFire", pos, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// The tile id goes to the controller as an int, not as a string array.
    /// </summary>
    public void recieveplaceSpider(int tileid)
    {
        if (gameState == null)
        {
            gameState = GameObject.FindWithTag("GameController");
        }
        gameState.SendMessage("placeSpider", tileid, SendMessageOptions.DontRequireReceiver);
    }
    public void recieveremoveSpider(int tileid)
    {
        if (gameState == null)
        {
            gameState = GameObject.FindWithTag("GameController");
        }
        gameState.SendMessage("removeSpider", tileid, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Packs x, y, z and the participant id as strings for moveMultiplayerEnemy.
    /// </summary>
    public void recievePosition(Vector3 pos, string participantid, int loadedlevel)
    {
		string[] enemypos = new string[4];
		// Positions reported from a different scene index are dropped, so peers still on another
		// level do not move enemies here.
		if (loadedlevel != Application.loadedLevel)
			return;
        
		enemypos[0] = pos.x.ToString();
		enemypos[1] = pos.y.ToString();
		enemypos[2] = pos.z.ToString();
        enemypos[3] = participantid;

        if (gameState == null)
        {
            gameState = GameObject.FindWithTag("GameController");
        }
        // A participant with no assigned colour is unknown here, so an id request goes out. The
        // host, however it became host, also resends the shared environment so the newcomer
        // catches up.
        if (!gameState.GetComponent<gameControl>().multiplayercolor.ContainsKey(participantid))
        {
            gameState.SendMessage("sendRequestId", participantid, SendMessageOptions.DontRequireReceiver);

            if (levelManager.getInstance().getMaster())
            {
                gameState.SendMessage("sendEnviroment", SendMessageOptions.DontRequireReceiver);
            }
        }
        // Sent even for a participant just found to be unknown, after the id request above.
        gameState.SendMessage("moveMultiplayerEnemy", enemypos, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The string order w, x, y, z, then position x, y, z matches the order the packet was read in.
    /// </summary>
    public void recieveshoot(Vector3 pos, Quaternion dir)
    {

        string[] shoot = new string[7];


        shoot[0] = dir.w.ToString();
        shoot[1] = dir.x.ToString();
        shoot[2] = dir.y.ToString();
        shoot[3] = dir.z.ToString();
        shoot[4] = pos.x.ToString();
        shoot[5] = pos.y.ToString();
        shoot[6] = pos.z.ToString();


        if (player == null)
        {
            player = GameObject.FindWithTag("Player");
        }
        player.SendMessage("shootMulti", shoot, SendMessageOptions.DontRequireReceiver);


    }



    /// <summary>
    /// The packet's colour is written to mouseTouch.foreginColor before buildMosque is called with
    /// the position.
    /// </summary>
    public void recieveplaceMosque(Vector3 pos, Color col)
    {
        if (player == null)
        {
            player = GameObject.FindWithTag("Player");
        }
        player.GetComponent<mouseTouch>().foreginColor = col;
        player.GetComponent<mouseTouch>().buildMosque(pos);

    }


 
	/// <summary>
	/// Same order as recieveplaceMosque: colour first, then addSphere with the position.
	/// </summary>
	public void recieveaddSphere(Vector3 pos,Color col, string participantid)
    {
        if (player == null)
        {
            player = GameObject.FindWithTag("Player");
        }
        player.GetComponent<mouseTouch>().foreginColor = col;
		player.GetComponent<mouseTouch>().addSphere(pos);
    }

	/// <summary>
	/// Looks at colliders within radius 1.0 of the point. Each one tagged "minaret" gets its own
	/// ShowSpark message, so two nearby minarets give two sparks and none gives nothing.
	/// </summary>
	public void recieveDecreaseMinaret(Vector3 minaretpos)
    {
        Collider[] colliders = Physics.OverlapSphere(minaretpos, 1.0f);

        if (player == null)
        {
            player = GameObject.FindWithTag("Player");
        }
        foreach (Collider c in colliders)
        {
            if (c.gameObject.tag == "minaret")
            {
                player.SendMessage("ShowSpark", c.gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
    }






    /// <summary>
    /// Gets the status of the game.
    /// </summary>
    public GameStatus Status
    {
        get
        {
            return mGameStatus;
        }
    }


    /// <summary>
    /// Gets the single instance (procedural).
    /// </summary>
    public static MultiplayerListener Instance
    {
        get
        {
            return sInstance;
        }
    }


    /// <summary>
    /// Only IOException is caught. A packet shorter than its opcode expects makes BinaryReader
    /// throw EndOfStreamException, a subclass, so it is logged and dropped. Each case reads all of
    /// its fields before calling its handler, so a truncated packet triggers no action. Other
    /// exceptions still propagate.
    /// </summary>
    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        try
        {
            ReadFromBytes(data, senderId);
        }
        catch (IOException e)
        {
            Debug.Log("io eror:" + e.Message);
        }
    }
    /// <summary>
    /// The byte layout is an Int32 opcode followed by that opcode's fields, read little-endian by
    /// BinaryReader; the field order must match the sender's writes exactly.
    /// </summary>
    private void ReadFromBytes(byte[] b, string senderId)
    {
        BinaryReader r = new BinaryReader(new MemoryStream(b));

        int opcode = r.ReadInt32();
        switch (opcode)
        {
            // Three floats and a level int: 4 + 12 + 4 = 20 bytes including the opcode.
            case (int)ReceivePacketOpCode.Position:
                float posx = r.ReadSingle();
                float posy = r.ReadSingle();
                float posz = r.ReadSingle();
				int level = r.ReadInt32();
                recievePosition(new Vector3(posx, posy, posz), senderId, level);
                break;

		// The new owner is the sender itself; the packet only carries the tile id.
		case (int)ReceivePacketOpCode.tileOwner:
                int tileid = r.ReadInt32();
                recievenewTileOwner(tileid, senderId);
                break;

            // Colour r, g, b comes before the position, and alpha is forced to 1 because the
            // packet carries none; 28 bytes in all.
            case (int)ReceivePacketOpCode.placeMosque:
                float rval = r.ReadSingle();
                float gval = r.ReadSingle();
                float bval = r.ReadSingle();
                float pos0 = r.ReadSingle();
                float pos1 = r.ReadSingle();
				float pos2 = r.ReadSingle();
				Color col = new Color();
				col.a = 1.0f;
				col.r = rval;
				col.g = gval;
				col.b = bval;

                    recieveplaceMosque(new Vector3 (pos0, pos1,pos2),col);
                break;
            // Four Int32 values: night, time, percent and level, 20 bytes with the opcode.
            case (int)ReceivePacketOpCode.updateEnviroment:
                int cnight = r.ReadInt32();
				int ctime = r.ReadInt32();
				int cpercent = r.ReadInt32();
                int ccurlevel = r.ReadInt32();
                recieveEnviroment(cnight, ctime, cpercent,ccurlevel);
                break;

            case (int)ReceivePacketOpCode.explosion:
                float pos3 = r.ReadSingle();
                float pos4 = r.ReadSingle();
                float pos5 = r.ReadSingle();
                recieveexplosion(new Vector3(pos3,pos4,pos5));
                break;
            // pos3 to pos5 are the locals declared in the explosion case; all switch sections
            // share one scope in C#.
            case (int)ReceivePacketOpCode.setOffFire:
                pos3 = r.ReadSingle();
                pos4 = r.ReadSingle();
                pos5 = r.ReadSingle();
                recievesetOffFire(new Vector3(pos3, pos4, pos5));
                break;
            case (int)ReceivePacketOpCode.placeSpider:
                int tileid1 = r.ReadInt32();
                recieveplaceSpider(tileid1);
                break;
            case (int)ReceivePacketOpCode.removeSpider:
                int tileid2 = r.ReadInt32();
                recieveremoveSpider(tileid2);
                break;
            // No payload beyond the opcode.
            case (int)ReceivePacketOpCode.enemyHit:
                recievehitbymissile();
                break;
            case (int)ReceivePacketOpCode.shoot:


                // Shoot packets carry the rotation first (w, x, y, z) and then the position (x, y, z),
                // as broadcastShoot writes them. The Quaternion constructor takes x, y, z, w.
                float dir3 = r.ReadSingle();
                float dir0 = r.ReadSingle();
                float dir1 = r.ReadSingle();
                float dir2 = r.ReadSingle();

                float posori3 = r.ReadSingle();
                float posori4 = r.ReadSingle();
                float posori5 = r.ReadSingle();

                recieveshoot(new Vector3(posori3, posori4, posori5), new Quaternion (dir0,dir1,dir2,dir3));
                break;

            // Same layout as placeMosque, with the sender id also passed on.
            case (int)ReceivePacketOpCode.addSphere:

                rval = r.ReadSingle();
                gval = r.ReadSingle();
                bval = r.ReadSingle();
                posori3 = r.ReadSingle();
                posori4 = r.ReadSingle();
                posori5 = r.ReadSingle();
                col = new Color();
                col.a = 1.0f;
                col.r = rval;
                col.g = gval;
                col.b = bval;
                recieveaddSphere(new Vector3(posori3, posori4, posori5),col, senderId);
                break;

            // Three floats for the minaret position.
            case (int)ReceivePacketOpCode.decreaseMinaret:
                posori3 = r.ReadSingle();
                posori4 = r.ReadSingle();
                posori5 = r.ReadSingle();

                recieveDecreaseMinaret(new Vector3(posori3, posori4, posori5));
                break;
            case (int)ReceivePacketOpCode.newEnemy:
                // This int is the vehicle type and is separate from senderId. The
                // receiver gets both.
                int vehicleType = r.ReadInt32();
                rval = r.ReadSingle();
                gval = r.ReadSingle();
                bval = r.ReadSingle();
                posori3 = r.ReadSingle();
                posori4 = r.ReadSingle();
                posori5 = r.ReadSingle();
                recieveNewenemy(senderId, vehicleType, rval, gval, bval, posori3, posori4, posori5);
                break;
            // The level index is validated in recieveRequestRestart before anything is stored or
            // loaded.
            case (int)ReceivePacketOpCode.requestRestart:
                int reslevel = r.ReadInt32();
                recieveRequestRestart(reslevel, senderId);
                break;

            case (int)ReceivePacketOpCode.Score:
                int score = r.ReadInt32();
                recieveEndScore(score, senderId);
                break;

            // No payload; the receiver takes the host role.
            case (int) ReceivePacketOpCode.assigned:
                recieveMaster();
                break;
            // The reply goes only to the requesting sender and carries this player's current
            // level.
            case (int)ReceivePacketOpCode.requestMinMax:
                MSender.broadcastRequestRestart(levelManager.getInstance().getLevel(), senderId);
                break;
            case (int)ReceivePacketOpCode.requestVehicle:
                if (gameState == null)
                {
                    gameState = GameObject.FindWithTag("GameController");
                }
                gameState.SendMessage("sendRequestVehicle", senderId, SendMessageOptions.DontRequireReceiver);
                break;
            // No payload; the sender id alone is forwarded as recieveRequestEndscore.
            case (int)ReceivePacketOpCode.aRequestRestart:
                if (gameState == null)
                {
                    gameState = GameObject.FindWithTag("GameController");
                }
                gameState.SendMessage("recieveRequestEndscore", senderId, SendMessageOptions.DontRequireReceiver);
                break;

		case (int)ReceivePacketOpCode.EmptyTiles:
                if (gameState == null)
                {
                    gameState = GameObject.FindWithTag("GameController");
                }

                int emptyTiles = r.ReadInt32();
                gameState.SendMessage("recieveEmptyTiles", emptyTiles, SendMessageOptions.DontRequireReceiver);
                break;
            // Sender id and level are passed as a two-string array.
            case (int)ReceivePacketOpCode.Level:
                if (gameState == null)
                {
                    gameState = GameObject.FindWithTag("GameController");
                }
                int senderLevel = r.ReadInt32();
			string[] sidlevel = new string[2]{senderId,senderLevel.ToString()};
			gameState.SendMessage ("recievedmylevel", sidlevel, SendMessageOptions.DontRequireReceiver);
                break;
            // Unknown opcodes are ignored, and any remaining bytes are left unread.
            default:
                break;


        }


    }


    /// <summary>
    /// Same steps as the host branch of OnRoomConnected: the role is stored in levelManager before
    /// the restart broadcast, then the current level is loaded.
    /// </summary>
    public void recieveMaster()
    {
        bMaster = true;
        int level = levelManager.getInstance().getLevel();
        levelManager.getInstance().setMaster();
        MSender.broadcastRequestRestart(level);
        Application.LoadLevel(level);
    }

    /// <summary>
    /// The string array order is participant, vehicle type, r, g, b, x, y, z, all converted to text
    /// for createMultiplayerEnemy.
    /// </summary>
    public void recieveNewenemy(string participant, int enemy, float r, float g, float b, float x, float y, float z)
    {
        Color c;
        c = new Color();
        c.a = 1;
        c.r = r;
        c.b = b;
        c.g = g;
        string[] enemypos = new string[8];
        enemypos[0] = participant.ToString();
        enemypos[1] = enemy.ToString();
        enemypos[2] = r.ToString();
        enemypos[3] = g.ToString();
        enemypos[4] = b.ToString();
        enemypos[5] = x.ToString();
        enemypos[6] = y.ToString();
        enemypos[7] = z.ToString();
        if (gameState == null)
        {
            gameState = GameObject.FindWithTag("GameController");
        }
        gameState.SendMessage("createMultiplayerEnemy", enemypos, SendMessageOptions.DontRequireReceiver);
    }

	/// <summary>
	/// Invalid indices are ignored. A valid index is stored in levelManager, saved to PlayerPrefs
	/// under "Level" so it persists, and then loaded.
	/// </summary>
	private void recieveRequestRestart(int level, string senderId) {
		if (!isValidLevel(level))
			return;
        levelManager.getInstance().setLevel(level);
		PlayerPrefs.SetInt ("Level", level);
		PlayerPrefs.Save ();
		Application.LoadLevel(level);
	}


    /// <summary>
    /// Packs the score and the sender id, in that order, for the controller's recieveEndScore.
    /// </summary>
    private void recieveEndScore(int score, string id)
    {
        string[] scores = new string[2];
        scores[0] = score.ToString();
        scores[1] = id;
        if (gameState == null)
        {
            gameState = GameObject.FindWithTag("GameController");
        }
        gameState.SendMessage("recieveEndScore", scores, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// No data is forwarded; the message name alone signals the hit.
    /// </summary>
    private void recievehitbymissile()
    {
        if (player == null)
        {
            player = GameObject.FindWithTag("Player");
        }
        player.SendMessage("recievehitbymissile", SendMessageOptions.DontRequireReceiver);
    }



}
