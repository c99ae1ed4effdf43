/*
 * Lets the user drag this object with the mouse at its current screen depth. Each physics step, it
 * sphere-casts along the object's up axis against layer 8. For every hit, it copies the hit
 * object's GUI texture color onto this object's GUI texture and onto the ball.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using UnityEngine;

[RequireComponent(typeof(MeshCollider))]
public class MouseController : MonoBehaviour
{
    Vector3 screenPoint;
    Vector3 offset;
    int screenHeightInt;
    public GameObject ball;
    public Vector3 endPos;
    public float Distance = 0.03f;
    public float ExtendSpeed = 1;
    public float Width = 0.025f;
    public LayerMask HitMask = new LayerMask();

    // Use this for initialization
    void Start() {
        screenHeightInt = Screen.height;
    }
    
    void OnMouseDown()
    {
        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        screenPoint.y = screenHeightInt-(screenPoint.y + 1);
        // The offset keeps the grabbed point under the cursor, so the object does not jump to
        // center on it.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
    }
    
    void OnMouseDrag()
    {
        // Only screenPoint.z is read from the stored point, which keeps the drag on a fixed depth
        // plane.
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        transform.position = curPosition;
    }

    void FixedUpdate ()
    {
        // Bit 8 selects layer 8 alone.
        int layerMask = 1 << 8;
        // The sphere of radius Distance sweeps Width units. Hits are applied in turn, so the last
        // hit's color wins.
        foreach (RaycastHit hit in Physics.SphereCastAll (transform.position, Distance, transform.up, Width, layerMask)) {
            HitObject(hit.collider.gameObject);
        }
    }
    
    void HitObject(GameObject hit)
    {
        guiTexture.color = hit.collider.gameObject.guiTexture.color;
        // The ball is recolored only when it has a renderer.
        if (ball.renderer) {
            ball.renderer.material.shader = Shader.Find ("Transparent/Diffuse");
            ball.renderer.material.color = hit.collider.gameObject.guiTexture.color;
            ball.GetComponentInChildren<Light>().color = hit.collider.gameObject.guiTexture.color;
        }

        
    }
}
