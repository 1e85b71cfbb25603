using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the main menu labels with GeneralNote strings for the current language each time
/// LanguageCheck runs, so a global refresh relabels the open menu.
/// </summary>
public class TextDisplayer_Menu : TextDisplayer
{
    [SerializeField] private Text[] backs;
    [SerializeField] private Text[] nexts;
    [SerializeField] private SuperTextMesh title;
    [SerializeField] private Text startGame;
    [SerializeField] private Text options;
    [SerializeField] private Text credits;
    [SerializeField] private Text quit;
    [SerializeField] private SuperTextMesh language;
    [SerializeField] private SuperTextMesh setting;
    [SerializeField] private Text letsPlay;

    public override void LanguageCheck()
    {
        //texts
        title.text = GeneralNote.GetNoteByID(7);
        // Ids match the GeneralNote arrays: 0 start, 1 options, 8 credits, 9 quit, 3 language, 4
        // music and sound, 10 play.
        startGame.text = GeneralNote.GetNoteByID(0);
        options.text = GeneralNote.GetNoteByID(1);
        credits.text = GeneralNote.GetNoteByID(8);
        quit.text = GeneralNote.GetNoteByID(9);
        language.text = GeneralNote.GetNoteByID(3);
        setting.text = GeneralNote.GetNoteByID(4);
        letsPlay.text = GeneralNote.GetNoteByID(10);
        // Every back label shares note 2, and every next label below shares note 11.
        foreach (Text item in backs)
        {
            item.text = GeneralNote.GetNoteByID(2);
        }
        foreach (Text item in nexts)
        {
            item.text = GeneralNote.GetNoteByID(11);
        }

        // Both branches set the same sizes, 23 for the start label and 17 for each back label. Any
        // other language leaves font sizes as they were.
        if (GlobalSettings.CURRENT_LANGUAGE == "CN")
        {
            startGame.fontSize = 23;
            foreach (Text item in backs)
            {
                item.fontSize = 17;
            }
        }
        else if (GlobalSettings.CURRENT_LANGUAGE == "EN")
        {
            startGame.fontSize = 23;
            foreach (Text item in backs)
            {
                item.fontSize = 17;
            }

        }
    }
}
