// Stand-in for Unity's textures, sprites, cameras, sprite renderers, canvas raycast filters and
// RectTransformUtility. Nothing is drawn; a canvas unit is 2.4 screen pixels, centred on the screen.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public bool isReadable { get; }

        public Texture2D(int width, int height, bool readable = true)
        {
            this.width = width;
            this.height = height;
            isReadable = readable;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Out-of-range coordinates are not clamped or wrapped here, as Unity does by wrap mode;
        /// they index the array directly.
        /// </summary>
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        public Color32[] GetPixels32()
        {
            if (!isReadable) throw new UnityException("Texture '" + name + "' is not readable.");
            var result = new Color32[pixels.Length];
            for (int i = 0; i < pixels.Length; i++) result[i] = pixels[i];
            return result;
        }

        /// <summary>The colour at u, v (0 to 1), blended from the four nearest pixels, clamped at the edges.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = (int)System.MathF.Floor(x), y0 = (int)System.MathF.Floor(y);
            float fx = x - x0, fy = y - y0;
            Color Pixel(int px, int py) => pixels[System.Math.Clamp(py, 0, height - 1) * width + System.Math.Clamp(px, 0, width - 1)];
            Color bottom = Color.Lerp(Pixel(x0, y0), Pixel(x0 + 1, y0), fx);
            Color top = Color.Lerp(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(bottom, top, fy);
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored in this stub, whereas Unity uses it for the depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot argument is dropped in this stub, whereas Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public static class RectTransformUtility
    {
        static Vector2 CanvasPoint(Vector2 screenPoint) => (screenPoint - new Vector2(Screen.width / 2f, Screen.height / 2f)) / 2.4f;

        /// <summary>The canvas point's screen pixel: world * 2.4 + the screen centre.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => (Vector2)worldPoint * 2.4f + new Vector2(Screen.width / 2f, Screen.height / 2f);

        /// <summary>
        /// This stub always returns true and ignores the camera, whereas Unity returns false when
        /// the point misses the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = CanvasPoint(screenPoint) - (Vector2)rect.position;
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Vector2 p = CanvasPoint(screenPoint);
            worldPoint = new Vector3(p.x, p.y, rect.position.z);
            return true;
        }
    }
}
