using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// What the scene builders share: objects placed under a parent, components with their serialized
/// fields set by name, and blank placeholder art and sound.
/// </summary>
public static class Build
{
    /// <summary>The one mixer asset every scene's scripts point at.</summary>
    public static readonly AudioMixer Mixer = new AudioMixer();

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds a component and sets its serialized fields from name, value pairs.</summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Engine.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    public static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0, bool active = true) =>
        Add<Text>(Obj(name, parent, x, y, active), "text", text);

    public static SuperTextMesh Mesh(string name, Transform parent, float x = 0, float y = 0) =>
        Add<SuperTextMesh>(Obj(name, parent, x, y));

    public static Image Picture(string name, Transform parent, float x = 0, float y = 0, bool active = true) =>
        Add<Image>(Obj(name, parent, x, y, active), "sprite", Blank(name));

    /// <summary>
    /// A button: image, hover and press colours, and a delegate called on a left click. One that
    /// does a single thing (hold false) looks pressed only while it is held down.
    /// </summary>
    public static GameObject Button(string name, Transform parent, Action pressed, float x = 0, float y = 0, bool active = true, bool hold = true)
    {
        Image image = Picture(name, parent, x, y, active);
        Add<Button_BasicButtonBehavior>(image.gameObject, "buttonImage", image, "buttonHold", hold,
            "rollOverColor", new Color(0.9f, 0.9f, 0.9f), "pressedColor", new Color(0.7f, 0.7f, 0.7f));
        if (pressed != null) Add<Button_DelegateTrigger>(image.gameObject).buttonPressed = () => pressed();
        return image.gameObject;
    }

    /// <summary>A blank placeholder sprite of one colour.</summary>
    public static Sprite Blank(string name) => Painted(name, 4, (x, y) => 1f);

    /// <summary>A placeholder sprite of white pixels, size by size, each with the alpha given for it.</summary>
    public static Sprite Painted(string name, int size, Func<int, int, float> alpha)
    {
        var texture = new Texture2D(size, size) { name = name };
        for (int x = 0; x < size; x++)
            for (int y = 0; y < size; y++) texture.SetPixel(x, y, new Color(1, 1, 1, alpha(x, y)));
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>A blank placeholder sound: a named clip of a length.</summary>
    public static AudioClip Clip(string name, float length) => new AudioClip(name, length);

    public static Transform Canvas()
    {
        GameObject canvas = Obj("Canvas");
        Add<CanvasScaler>(canvas);
        return canvas.transform;
    }

    /// <summary>The music player every scene holds; the one kept from an earlier scene wins.</summary>
    public static void Music()
    {
        GameObject music = Obj("MusicManager");
        Add<AudioSource>(music);
        Add<MusicManager>(music);
    }

    /// <summary>A full-screen black mask whose Animator takes the fade triggers.</summary>
    public static Animator Mask(Transform canvas)
    {
        Image mask = Picture("Mask", canvas);
        mask.color = new Color(0, 0, 0, 0);
        return Add<Animator>(mask.gameObject);
    }
}
