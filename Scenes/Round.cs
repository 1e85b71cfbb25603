using System;
using System.Linq;
using UnityEngine;
using static Build;

/// <summary>
/// The parts every round holds: a LocalReference made for the scene, a MusicManager, the canvas
/// with its mask, the game manager's object, a countdown, and the ending and pause panels.
/// </summary>
public sealed class Round
{
    public readonly LocalReference reference = ScriptableObject.CreateInstance<LocalReference>();
    public readonly Transform canvas;
    public readonly Animator mask;

    public Round()
    {
        Music();
        canvas = Canvas();
        mask = Mask(canvas);
    }

    /// <summary>The game manager with its music and mask, registered under "GameManager".</summary>
    public T Manager<T>(string bgm, params object[] fields) where T : GameManager
    {
        GameObject go = Obj("GameManager");
        T manager = Add<T>(go, fields);
        Engine.Set(manager, "bgm", Clip(bgm, 90f));
        Engine.Set(manager, "maskAnim", mask);
        Add<Reference_GameManager>(go, "localReference", reference);
        return manager;
    }

    /// <summary>The countdown: four texts, a tick and a last sound, and an Animator.</summary>
    public void CountDown()
    {
        GameObject countDown = Obj("CountDown", canvas);
        Add<AudioSource>(countDown);
        Add<SoundUnit>(countDown, "clips", new[] { Clip("CountDown_Tick", 0.5f), Clip("CountDown_Go", 1f) });
        Add<Animator>(countDown);
        GameObject[] texts = new[] { "3", "2", "1", "GO!" }.Select((t, i) => Label("Text_CountDown" + i, countDown.transform, t, active: false).gameObject).ToArray();
        Add<CountDownController>(countDown, "countDownTexts", texts);
    }

    /// <summary>
    /// The ending panel and the pause panel, with extra pause buttons if given. Made last, so the
    /// round's other objects have started before the first GameInit.
    /// </summary>
    public EndingPanelController End(int level, string nextScene, params (string name, Action<BackToMenu> press)[] pauseButtons)
    {
        GameObject panel = Obj("EndingPanel", canvas, active: false);
        SuperTextMesh text = Mesh("Text_Ending", panel.transform, 0, 40);
        EndingPanelController ending = Add<EndingPanelController>(Obj("EndingPanelController"), "reference", reference, "currentLevel", level,
            "nextScene", nextScene, "endingPanel", panel, "endingPanel_Text_Ending", text);
        Engine.Set(ending, "endingPanel_ButtonRestart", Button("Button_Restart", panel.transform, ending.PressButton_Restart, 0, -40, hold: false));
        Engine.Set(ending, "endingPanel_ButtonWin", Button("Button_Next", panel.transform, ending.PressButton_Next, 0, -40));

        GameObject content = Obj("PausePanel", canvas, active: false);
        BackToMenu pause = Add<BackToMenu>(Obj("Pause"), "content", content, "anim", mask, "endingPanelController", ending);
        string[] notes = GlobalSettings.CURRENT_LANGUAGE == "CN" ? GeneralNote.noteGroup_UI_PauseMenu : GeneralNote.noteGroup_UI_PauseMenu_EN;
        Label("Text_Continue", Button("Button_Continue", content.transform, pause.ContinueGame, 0, 40, hold: false).transform, notes[0]);
        Label("Text_BackToMenu", Button("Button_BackToMenu", content.transform, pause.BackToMenuButtonPressed, 0, 0, hold: false).transform, notes[1]);
        for (int i = 0; i < pauseButtons.Length; i++)
        {
            Action<BackToMenu> press = pauseButtons[i].press;
            Button(pauseButtons[i].name, content.transform, () => press(pause), 0, -40 - 40 * i, hold: false);
        }
        return ending;
    }
}
