using UnityEngine;
using static Build;

/// <summary>The first scene: the logo, its music, and an animation that ends in the menu.</summary>
public static class LogoState
{
    public static void Create()
    {
        Music();
        Transform canvas = Canvas();
        Add<LogoManager>(Obj("LogoManager"), "bgm", Clip("Logo_BGM", 40f), "bgmLoopTiming", 0f,
            "masterMixer", Mixer);

        Animator logo = Add<Animator>(Picture("Logo", canvas).gameObject);
        var gotoMenu = ScriptableObject.CreateInstance<GotoTheScene>();
        gotoMenu.levelName = "MenuState";
        logo.AddState("Logo", 15f);
        logo.AddState("GotoMenu", 1f, gotoMenu);
    }
}
