/*
 * Flips a target GameObject between active and inactive when the left mouse button goes down on
 * this UI element. ButtonTriggered can also set the state directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//Button_GameObjectTrigger 類別可涉及 UI 按鈕動作及遊戲物件的行為（開啟或關閉之間的切換）。該類別是UI 按鈕的行為。
public class Button_GameObjectTrigger : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    public GameObject triggeredGameObject;

    //OnPointerDown 方法在滑鼠左鍵按下時啟動 UI 按鈕的行為，將螢幕中指定的遊戲物件設為啟動或關閉遊戲物件。
    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.pointerId == -1)
        {
            // activeSelf is the object's own flag, whatever state its parents are in.
            ButtonTriggered(!triggeredGameObject.activeSelf);
        }
    }
    //ButtonTriggered 方法負責切換螢幕中所啟動的遊戲物件。
    public void ButtonTriggered(bool triggerBool)
    {
        triggeredGameObject.SetActive(triggerBool);
    }
}
