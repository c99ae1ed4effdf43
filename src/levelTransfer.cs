/*
 * Works as a level portal. When a cannonball clone hits it, a single-player game loads the stored
 * level at once, while in multiplayer the game controller is asked to request it, but only if
 * level changes are accepted.
 */
using UnityEngine;

public class levelTransfer : MonoBehaviour {
	public int level;
    private bool gametypemultiplayer = false;
 

	GameObject gameState;
    // Use this for initialization
    void Start()
    {
        gameState = GameObject.FindWithTag("GameController");
        // The game mode is read once at Start from the object tagged GameController.
        gametypemultiplayer = gameState.GetComponent<gameControl>().gametypemultiplayer;
	}
	
	void OnCollisionEnter(Collision hit)
	{
		switch (hit.gameObject.name)
		{
		case "Cannonball 1(Clone)" :
			if(!gametypemultiplayer)
            {
                Application.LoadLevel(level);
		        levelManager.getInstance().setLevel(level);
            }
			if(gametypemultiplayer && levelManager.getInstance().getAcceptLevelChange())
			{
				
				gameState.SendMessage("sendRequestLevel", level, SendMessageOptions.DontRequireReceiver);
				
				
			}
			break;
		default:
			break;
		}
	}
}
