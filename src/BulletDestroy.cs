/*
 * Flies the bullet forward along its local z axis when enabled, then destroys it after ten units
 * of travel.
 */
using UnityEngine;
using System.Collections;

public class BulletDestroy : MonoBehaviour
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
        float total = 0;

        while(total < travelDistance)
        {
            // With speed 10 at 60 frames per second, each frame adds about 0.167, so the loop ends
            // after about 60 frames.
            total += speed * Time.deltaTime;
            transform.Translate(0, 0, speed * Time.deltaTime, Space.Self);

            yield return 0;
        }

        Destroy(gameObject);
    }
}
