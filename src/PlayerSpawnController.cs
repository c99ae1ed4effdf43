/*
 * Puts the object tagged Player on a randomly chosen object tagged PlayerSpawn when the scene
 * starts, then turns it to face the world origin. GetRandomPlayerSpawn picks from the same array
 * that Start fills.
 */
using UnityEngine;

public class PlayerSpawnController : MonoBehaviour {
    public GameObject[] playerSpawnArray;
    private int randNum;
	// Use this for initialization
	
	void Start () {
        playerSpawnArray = GameObject.FindGameObjectsWithTag("PlayerSpawn");
        // place myself randomly
        GameObject g = GameObject.FindGameObjectWithTag("Player");
        g.transform.position = playerSpawnArray[Random.Range(0, playerSpawnArray.Length)].transform.position;
        //determine direction to center
        Vector3 center = new Vector3(0, g.transform.position.y,0);
        Vector3 dir = center - g.transform.position;
//set my rotation to be that direction
        Quaternion rot = Quaternion.LookRotation(dir);
        g.transform.rotation = rot;
	}

    public GameObject GetRandomPlayerSpawn(int randNum)
    {
        randNum = Random.Range(0, playerSpawnArray.Length);
        if (playerSpawnArray.Length > 0)
        {
            
            return playerSpawnArray[randNum];
        }

        return null;
    }
}
