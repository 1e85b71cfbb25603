/*
 * Sizes the camera's target RenderTexture once at start: full screen width, height at 16:9.
 */
using UnityEngine;

//RenderTextureFix 類別依螢幕寬度以 16:9 的比例調整攝影機目標 RenderTexture 的大小。
public class RenderTextureFix : MonoBehaviour
{
    private Camera currentCamera;
    private RenderTexture renderTexture;

    void Start()
    {
        currentCamera = GetComponent<Camera>();
        renderTexture = currentCamera.targetTexture;
        renderTexture.width = Screen.width;
        // Integer division runs first: 1920 gives 120*9 = 1080, and 1366 gives 85*9 = 765.
        renderTexture.height = Screen.width / 16 * 9;
    }
}
