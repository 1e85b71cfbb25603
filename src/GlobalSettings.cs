/*
 * Static settings shared across scenes: language, the next scene to load, the save data version,
 * an unlock table, and a delegate that text components subscribe to for language refreshes.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalSettings
{
    public static string CURRENT_LANGUAGE = "CN";
    public static string CURRENT_LOADING_SCENE = "";
    public static float CURRENT_SAVEDATA_VER = 0.1f;
    public static Dictionary<string, bool> unlocks = new Dictionary<string, bool>();

    public delegate void TextDisplayerGroup();
    public static TextDisplayerGroup TextDisplayerGroupRefresh;

    public static void Load()
    {
        // A missing key loads as 0, so a new install or any older save version deletes the global
        // save file and writes the current version.
        if (CURRENT_SAVEDATA_VER > ES3.Load<float>("saveData_Ver", "savedata/global.cc", 0))
        {
            ES3.DeleteFile("savedata/global.cc");
            ES3.Save<float>("saveData_Ver", CURRENT_SAVEDATA_VER, "savedata/global.cc");
            Debug.Log("Savedata Reset");
        }
    }

    public static void Save()
    {

    }
}
