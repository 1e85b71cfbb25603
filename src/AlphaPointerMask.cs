/*
 * Lets an Image accept a UI raycast only where the sprite pixel under the pointer has alpha above
 * a threshold, so clicks through transparent areas miss. Start caches the Image and probes whether
 * its texture can be read, logging an error if the probe throws or there is no texture.
 * IsRaycastLocationValid maps the screen point into the rect, then into the sprite's area of the
 * texture, and samples alpha there.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AlphaPointerMask : MonoBehaviour, ICanvasRaycastFilter
{
    /// <summary>
    /// A hit counts only when the sampled alpha is strictly greater than this value.
    /// </summary>
    [SerializeField]
    float alphaThreshold = 0.5f;

    protected Image _image;
    // Start is called before the first frame update
    void Start()
    {
        _image = gameObject.GetComponent<Image>();
        Texture2D tex = _image.sprite.texture;
        bool isTextureUnreadable = false;

        if (tex != null)
        {
            try
            {
                // The pixel data is thrown away; the call only tests readability, since it throws
                // UnityException on a texture that cannot be read.
                tex.GetPixels32();
            }
            catch (UnityException e)
            {
                Debug.LogError(e.Message);
                isTextureUnreadable = true;
            }
        }
        else
        {
            isTextureUnreadable = true;
        }

        if (isTextureUnreadable)
        {
            Debug.LogError("Need Image component and a readable Texture2D");
        }
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_image.rectTransform, sp, eventCamera, out local);

        var rect = _image.rectTransform.rect;

        // Convert to position relative to bottom left
        local.x += _image.rectTransform.pivot.x * rect.width;//transform coordinate zero as left side
        local.y += _image.rectTransform.pivot.y * rect.height;//transform coordinate zero as bottom side

        var sprite = _image.sprite;

        var spriteRect = sprite.rect;
        // Gives a 0..1 fraction across the rect; local x 50 in a 200-wide rect gives 0.25.
        Vector2 relativePos = new Vector2(local.x / rect.width, local.y / rect.height);

        // Maps the fraction into the sprite's pixel rect inside its texture, which may be an
        // atlas. The divisions below turn that into the UV that GetPixelBilinear expects.
        var localPointOnPicture = new Vector2(spriteRect.x + relativePos.x * spriteRect.width, spriteRect.y + relativePos.y * spriteRect.height);

        localPointOnPicture.x /= sprite.texture.width;
        localPointOnPicture.y /= sprite.texture.height;

        return sprite.texture.GetPixelBilinear(localPointOnPicture.x, localPointOnPicture.y).a > alphaThreshold;
    }

    
}
