/*
 * Shows the objects for the current language and hides the other language's set. It checks again
 * on enable and whenever GlobalSettings.TextDisplayerGroupRefresh is invoked, and unsubscribes on
 * disable so disabled objects get no refresh.
 */
using UnityEngine;

public class LanguageSwapper : MonoBehaviour
{
    public GameObject[] gO_CN;
    public GameObject[] gO_EN;

    private void OnEnable()
    {
        GlobalSettings.TextDisplayerGroupRefresh += LanguageCheck;
        // Applied at once, so an object enabled after a language change still shows the right set.
        LanguageCheck();
    }
    private void OnDisable()
    {
        GlobalSettings.TextDisplayerGroupRefresh -= LanguageCheck;
    }
    /// <summary>
    /// For any language other than CN or EN, nothing changes and every object keeps its current
    /// state.
    /// </summary>
    private void LanguageCheck()
    {
        if (GlobalSettings.CURRENT_LANGUAGE == "CN")
        {
            foreach (var item in gO_CN)
            {
                item.SetActive(true);
            }
            foreach (var item in gO_EN)
            {
                item.SetActive(false);
            }
        }
        else if (GlobalSettings.CURRENT_LANGUAGE == "EN")
        {
            foreach (var item in gO_CN)
            {
                item.SetActive(false);
            }
            foreach (var item in gO_EN)
            {
                item.SetActive(true);
            }
        }
    }
}
