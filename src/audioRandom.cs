/*
 * Reads bounds and a night flag from the gameControl on the object tagged GameController. At night
 * it gives this object's AudioSource a random clip and enables it, and it creates one looping
 * positional source for every clip at a random spot 60 units up.
 */
using UnityEngine;
using System.Collections;


public class audioRandom : MonoBehaviour {
    public AudioClip[] otherClip;
    public float minX, maxX, minZ, maxZ;
	private bool night;

	void Start () 
    {
        GameObject g = GameObject.FindGameObjectWithTag("GameController");
        minX = g.GetComponent<gameControl>().minX;
        maxX = g.GetComponent<gameControl>().maxX;
        minZ = g.GetComponent<gameControl>().minZ;
        maxZ = g.GetComponent<gameControl>().maxZ;
		// Random positions span -900 to 900 on x and z, whatever values were read above.
		minX = -900;
		maxX = 900;
		minZ = -900;
		maxZ = 900;
		night=g.GetComponent<gameControl>().night;
        
		if(night)
				PlaySound();

		if(night)
			gameObject.GetComponent<AudioSource>().enabled=true;

	}

	void PlaySound()
	{
		// Randomly pick clip
		gameObject.GetComponent<AudioSource>().audio.clip = otherClip[Random.Range(0, otherClip.Length)];
		for(int i=0;i<otherClip.Length;i++)
		{
		// Each clip gets its own new GameObject with linear rolloff out to 300 units, at volume
		// 0.3.
		GameObject c=new GameObject();
		c.transform.position=getRandomPosition();
		AudioSource clone=c.AddComponent<AudioSource>();
		clone.clip=otherClip[i];	
		clone.loop=true;
		// Start sound
		clone.maxDistance=300;
		clone.rolloffMode=AudioRolloffMode.Linear;
		clone.Play();
		clone.dopplerLevel=.1f;
		clone.volume=.3f;
		}
	}

	Vector3 getRandomPosition()
	{
		float tmpX;
		float tmpZ;
		tmpX=Random.Range(minX,maxX);
		tmpZ=Random.Range(minZ,maxZ);
	
		return new Vector3(tmpX,60,tmpZ);
	}

	IEnumerator move()
	{

		yield return new WaitForSeconds(50);
			
}

}
