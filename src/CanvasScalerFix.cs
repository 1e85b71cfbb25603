/*
 * Sets the CanvasScaler's reference resolution to the screen size divided by 2.4 on Awake and
 * again every frame, so a resized window is followed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScalerFix : MonoBehaviour
{
    private CanvasScaler canvasScaler;


    private void Awake()
    {
        canvasScaler = GetComponent<CanvasScaler>();
        // Example: a 1920x1080 screen gives a reference resolution of 800x450.
        canvasScaler.referenceResolution = new Vector2(Screen.width, Screen.height) / 2.4f;
    }

    private void Update()
    {
        canvasScaler.referenceResolution = new Vector2(Screen.width, Screen.height) / 2.4f;
    }
}
