/*
 * Eases a UI button's tint and position toward the targets of its current state: 0 idle, 1
 * hovered, 2 pressed. The pointer handlers only change buttonState, and Update moves color and
 * anchoredPosition toward that state's targets every frame. Start must cache the original color
 * and position before Update runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

//Button_BasicButtonBehavior 類別設定遊戲 UI 按鈕以進行相關動作。
public class Button_BasicButtonBehavior : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    //按鈕按下時移動的距離，預設為向下 10 像素。
    [SerializeField]
    private Vector2 positionMove = new Vector2(0, -10);
    /// <summary>
    /// Gets the tint. When onlyMoveImageSprite is true, its RectTransform moves instead of this
    /// object's own.
    /// </summary>
    [SerializeField]
    private Image buttonImage;
    //若為 true 則按鈕放開後仍保持按下狀態，反之則否。
    [SerializeField]
    private bool buttonHold = true;
    //若為 true 則再次按下按鈕會取消按下狀態，反之則否。
    [SerializeField]
    private bool pressAgainToDisable = true;
    //若為 true 則按下按鈕會進入按下狀態，反之則否。
    [SerializeField]
    private bool pressStateTriggered = true;

    /// <summary>
    /// Lerp factor per second; each frame it is multiplied by unscaled frame time.
    /// </summary>
    [SerializeField]
    private float transitionSpeed = 5; 

    [SerializeField]
    private Color rollOverColor, pressedColor;

    /// <summary>
    /// Hover (1) never replaces pressed (2), so a pressed button stays pressed while the pointer
    /// moves over it.
    /// </summary>
    private int buttonState;
    [SerializeField]
    private bool pressedAtStart;
    private RectTransform rectTrans;
    private Vector2 targetPosition, originalPosition;
    private Color originalColor;

    [SerializeField]
    private bool onlyMoveImageSprite;

    private void Start()
    {
        if (onlyMoveImageSprite)
        {
            rectTrans = buttonImage.GetComponent<RectTransform>();
        }
        else
        {
            rectTrans = GetComponent<RectTransform>();
        }
        originalColor = buttonImage.color;
        originalPosition = rectTrans.anchoredPosition;
        // With the default offset (0,-10) and an original position of (0,0), the pressed button
        // settles at (0,-10).
        targetPosition = originalPosition + positionMove;
        
        //將 pressedAtStart 設定為 true 會使按鈕一開始就處於按下狀態。 通常在場景中的按鈕旁邊使用該功能來切換開關。
        if (pressedAtStart)
        {
            buttonState = 2;
        }
    }

    //OnPointerDown 方法處理滑鼠左鍵按下按鈕的動作。
    public void OnPointerDown(PointerEventData eventData)
    {
        // pointerId -1 is the left mouse button. When pressStateTriggered is false, a press never
        // changes the state.
        if (eventData.pointerId == -1 && pressStateTriggered)
        {
            // With pressAgainToDisable, a second press on a pressed button toggles it back to
            // idle.
            if (buttonState == 2 && pressAgainToDisable)
            {
                Deselect();
            }
            else 
            {
                buttonState = 2;
            }
        }
    }

    //OnPointerUp 方法處理滑鼠左鍵放開按鈕的動作。
    public void OnPointerUp(PointerEventData eventData)
    {
        // When buttonHold is false, releasing returns to idle even if the pointer is still over
        // the button.
        if (eventData.pointerId == -1 && !buttonHold)
        {
            buttonState = 0;
        }
    }

    //OnPointerEnter 方法用於平滑地更改按鈕的顏色。
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (buttonState != 2)
        {
            buttonState = 1;
        }
    }

    //OnPointerExit 方法將傳回行為前的按鈕顏色。
    public void OnPointerExit(PointerEventData eventData)
    {
        if (buttonState != 2)
        {
            buttonState = 0;
        }
    }

    //Deselect 方法可關閉按鈕表示已按下按鈕的狀態。
    public void Deselect()
    {
        buttonState = 0;
    }

    void Update()
    {
        if (buttonState == 0)
        {
            // deltaTime divided by timeScale gives unscaled frame time. At 60 fps with timeScale
            // 0.5, that is about 0.0167, times the default speed of 5, so about 8% of the
            // remaining gap closes each frame.
            buttonImage.color = Color.Lerp(buttonImage.color, originalColor, Time.deltaTime * transitionSpeed / Time.timeScale);
            rectTrans.anchoredPosition = Vector2.Lerp(rectTrans.anchoredPosition, originalPosition, Time.deltaTime * transitionSpeed / Time.timeScale);
        }
        else if (buttonState == 1)
        {
            // Hover only changes the tint; the position stays where it is.
            buttonImage.color = Color.Lerp(buttonImage.color, rollOverColor, Time.deltaTime * transitionSpeed / Time.timeScale);
        }
        else if (buttonState == 2)
        {
            buttonImage.color = Color.Lerp(buttonImage.color, pressedColor, Time.deltaTime * transitionSpeed / Time.timeScale);
            rectTrans.anchoredPosition = Vector2.Lerp(rectTrans.anchoredPosition, targetPosition, Time.deltaTime * transitionSpeed / Time.timeScale);
        }
    }

    //OnDisable 方法可重置按鈕以避免 bugs。
    void OnDisable()
    {
        // Only the hover state is cleared on disable, so a pressed button is still pressed when it
        // is enabled again.
        if (buttonState == 1)
        {
            buttonState = 0;
        }
    }
}
