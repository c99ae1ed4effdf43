/*
 * At start, rescales the pixelInset of every object tagged GUIGroupElement or GUIelement from a
 * 640×320 layout to the current screen. x and width are stretched by one factor, and y and height
 * by another. Every tagged object needs a GUITexture.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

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
        // Dividing by a float keeps the factor fractional: a 1280×720 screen gives 2 across and
        // 2.25 down.
        float scaleX = Screen.width / this.origW;
        float scaleY = Screen.height / this.origH;
        this.toggle = GameObject.FindGameObjectWithTag("toggle");
        this.elements = GameObject.FindGameObjectsWithTag("GUIGroupElement");
        this.balls = GameObject.FindGameObjectsWithTag("GUIelement");
        foreach (GameObject element in this.elements)
        {
            Rect pixelInset = element.guiTexture.pixelInset;
            element.guiTexture.pixelInset = new Rect(pixelInset.x * scaleX, pixelInset.y * scaleY, pixelInset.width * scaleX, pixelInset.height * scaleY);
        }
        foreach (GameObject ball in this.balls)
        {
            Rect pixelInset = ball.guiTexture.pixelInset;
            ball.guiTexture.pixelInset = new Rect(pixelInset.x * scaleX, pixelInset.y * scaleY, pixelInset.width * scaleX, pixelInset.height * scaleY);
        }
    }

    private void Update()
    {
    }
}
