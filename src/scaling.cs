using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Rescales GUI textures from a 640 by 320 design to the current screen once, at start.
/// </summary>
public class scaling : MonoBehaviour
{
    // Fields
    private GameObject toggle;
    private GameObject[] elements;
    private GameObject[] balls;
    private float origW = 640f;
    private float origH = 320f;

    // Methods
    private void Start()
    {
        // Ratios are applied separately per axis, so a different aspect stretches insets; 1280 by
        // 960 gives 2 and 3.
        float num = Screen.width / this.origW;
        float num2 = Screen.height / this.origH;
        this.toggle = GameObject.FindGameObjectWithTag("toggle");
        this.elements = GameObject.FindGameObjectsWithTag("GUIGroupElement");
        this.balls = GameObject.FindGameObjectsWithTag("GUIelement");
        foreach (GameObject obj2 in this.elements)
        {
            Rect pixelInset = obj2.guiTexture.pixelInset;
            obj2.guiTexture.pixelInset = new Rect(pixelInset.x * num, pixelInset.y * num2, pixelInset.width * num, pixelInset.height * num2);
        }
        foreach (GameObject obj3 in this.balls)
        {
            Rect rect2 = obj3.guiTexture.pixelInset;
            obj3.guiTexture.pixelInset = new Rect(rect2.x * num, rect2.y * num2, rect2.width * num, rect2.height * num2);
        }
    }

    private void Update()
    {
    }
}
