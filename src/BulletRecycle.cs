/*
 * Flies the bullet along its local z axis when enabled, then after ten units hands it to
 * GameObjectPool.Recycle rather than destroying it.
 */
using UnityEngine;
using System.Collections;

public class BulletRecycle : MonoBehaviour
{
    private float travelDistance = 10f;
    private float speed = 10f;

    private void OnEnable() 
    {
        StartCoroutine(Fire());
    }

    private void OnDisable() 
    {
        StopAllCoroutines();
    }

    private IEnumerator Fire()
    {
        // Starts at zero on each enable, so a reused bullet flies the full distance again.
        float total = 0;

        while(total < travelDistance)
        {
            total += speed * Time.deltaTime;
            transform.Translate(0, 0, speed * Time.deltaTime, Space.Self);

            yield return 0;
        }

        GameObjectPool.Recycle(gameObject);
    }
}
