/*
 * Recycles this object into the pool 8 to 12 seconds after it starts or after destry is called.
 * Each call starts its own timer.
 */
using UnityEngine;
using System.Collections;

public class debris : MonoBehaviour {
    // Use this for initialization
    void Start() {
        StartCoroutine(selfDestructin());
    }

    void Update()
    {


    }
    public void destry()
    {
        StartCoroutine(selfDestructin());
    }
    private IEnumerator selfDestructin()
    {
        yield return new WaitForSeconds(Random.Range(8f, 12f));
        GameObjectPool.Recycle(this.gameObject);
    }
}
