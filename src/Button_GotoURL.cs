using UnityEngine;
using UnityEngine.EventSystems;

//Button_GotoURL 類別讓 UI 按鈕開啟指定的網址。
public class Button_GotoURL : MonoBehaviour, IPointerDownHandler
{
    //公開字串變數 url 定義按鈕要開啟的網址。預設值為 “link”。
    public string url = "link";

    //OnPointerDown 方法用來啟動 UI 按鈕的功能。
    public void OnPointerDown(PointerEventData eventData)
    {
        // Opens on press, not on release or click.
        if (eventData.pointerId == -1)
        {
            ButtonPressed();
        }
    }

    //ButtonPressed 方法開啟在 url 中指定的網址，例如 “http://unity3d.com/”。
    void ButtonPressed()
    {
        // The url string is passed to Application.OpenURL unchanged.
        Application.OpenURL(url);
    }
}
