/*
 * Base for components that rewrite text by language: subclasses override LanguageCheck, which runs
 * on enable and on each global refresh while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextDisplayer : MonoBehaviour
{
    private void OnEnable()
    {
        GlobalSettings.TextDisplayerGroupRefresh += LanguageCheck;
        LanguageCheck();
    }
    private void OnDisable()
    {
        // Unsubscribing here stops the static delegate from calling a disabled or destroyed
        // component.
        GlobalSettings.TextDisplayerGroupRefresh -= LanguageCheck;
    }

    public virtual void LanguageCheck()
    {

    }
}
