/*
 * Static lookup of UI strings in two languages. GetNoteByID picks the array for
 * GlobalSettings.CURRENT_LANGUAGE and indexes it by id, and returns an empty string for any other
 * language. GetSettingLanguageNote gives the display name for a language code. The two property
 * arrays must keep matching entries at each index, because callers pass the same id in both
 * languages.
 */
using UnityEngine;

public class GeneralNote
{
    private void Start()
    {

    }

    /// <summary>
    /// Nothing checks bounds, so an id outside 0 to 11 throws IndexOutOfRangeException for CN or
    /// EN.
    /// </summary>
    public static string GetNoteByID(int id)
    {
        if (GlobalSettings.CURRENT_LANGUAGE == "CN")
        {
            return noteGroup_UIProperties[id];
        }
        else if (GlobalSettings.CURRENT_LANGUAGE == "EN")
        {
            return noteGroup_UIProperties_EN[id];
        }
        else
        {
            return "";
        }
    }
    public static string GetSettingLanguageNote(string languageName)
    {
        if (languageName == "CN")
        {
            return "中文";
        }
        else if (languageName == "EN")
        {
            return "English";
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Entry 7 carries inline tags and is written to a SuperTextMesh title.
    /// </summary>
    public static string[] noteGroup_UIProperties = new string[]// 12
    {
        "开始游戏", //0
        "选项", //1
        "返回", //2
        "当前语言", //3
        "音乐\n音效", //4
        "通关啦！！", //5
        "Game Over！", //6
        "<c=watermelon><w=seasick>非<font=walibi>“</font>常<font=walibi>”</font>四作", //7
        "开发小队~", //8
        "退出", //9
        "开始游戏吧！！",//10
        "下一步~",//11
    };
    public static string[] noteGroup_UIProperties_EN = new string[]// 12
    {
        "Start Game", //0
        "Options", //1
        "Back", //2
        "Language", //3
        "Music\nSFX", //4
        "YOU WIN!!", //5
        "Game Over！", //6
        "<c=watermelon><w=seasick>Not 4 Usual Games", //7
        "Credits~", //8
        "Quit",//9
        "Let's Play!", //10
        "Next~", //11
    };
    /// <summary>
    /// Pause menu labels in matching order in both languages; the last two entries are empty.
    /// </summary>
    public static string[] noteGroup_UI_PauseMenu =
    {
        "回到游戏",
        "返回主菜单",
        "退出",
        "",
        "",
    };
    public static string[] noteGroup_UI_PauseMenu_EN =
    {
        "Resume",
        "Back to Main Menu",
        "Quit",
        "",
        "",
    };
}
