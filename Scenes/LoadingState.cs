using UnityEngine;
using static Build;
using UnityEngine.UI;

/// <summary>The loading screen between scenes: a bar, a percentage and a mask.</summary>
public static class LoadingState
{
    public static void Create()
    {
        Transform canvas = Canvas();
        Text text = Label("Text_Loading", canvas, "0%", 0, -60);
        Image bar = Picture("Bar_Loading", canvas, 0, -100, false);
        Animator mask = Mask(canvas);
        Add<LoadingManager>(Obj("LoadingManager"), "text_Loading", text, "bar_Loading", bar.rectTransform,
            "blackMask", mask);
    }
}
