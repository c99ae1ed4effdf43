/*
 * After a random 5–10 s delay, plays the clip at volume 0.7–1.0 unless the AudioSource is already
 * playing, then reschedules itself every 15–30 s for as long as the object lives.
 */
using UnityEngine;
using System.Collections;

public class audioplayonce : MonoBehaviour {
	public AudioClip clip;
	private bool playSound;
	// Use this for initialization
	void Start () 
    {
        StartCoroutine("waitAndPlay", Random.Range(5f, 10f));
    }

    void playtheDarnThang()
    {
        if (!audio.isPlaying)
        {
            audio.PlayOneShot(clip, Random.Range(0.7f, 1.0f));
        }
        StartCoroutine("waitAndPlay", Random.Range(15f, 30f));
    }

    private IEnumerator waitAndPlay(float t)
    {
        //nap for a certain amount of time
        yield return new WaitForSeconds(t);
        playtheDarnThang();
        
    }

	
}
