using UnityEngine;
using UnityEngine.EventSystems;

//Button_DelegateTrigger 類別使 UI 按鈕與適當的資料委託進行連線。欲啟用功能，該類別需取得建立連結的腳本處理按下 UI 按鈕。
public class Button_DelegateTrigger : MonoBehaviour, IPointerClickHandler
{
    //連線的委託類型使用 ButtonPressed 來鎖定已建立連接的方法。
    public delegate void ButtonPressed();
    public ButtonPressed buttonPressed;

    //OnPointerClick 方法會在滑鼠左鍵點擊按鈕時呼叫 buttonPressed 委託。
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.pointerId == -1)
        {
            // buttonPressed must be assigned before a click, because it is invoked without a null
            // check.
            buttonPressed();
        }
    }
}
