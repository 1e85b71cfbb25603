/*
 * The player's ship in the invaders game, steered by dragging. Starting a drag records the offset
 * between the pointer and the ship's screen position and stops the manager's special timer. Each
 * drag event then moves the ship under the pointer within screen margins. While the drag lasts,
 * Update fires a bullet each time the timer passes timerTotal. Touching an enemy or a call to
 * Death shows the death sprite and ends the game through the manager, and Revive restores the idle
 * sprite and starting position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Invaders_Player : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    [SerializeField] private LocalReference reference;
    private GameManager_Invasions gameManager;
    [SerializeField]private float timerTotal = 0.8F;
    [SerializeField] private GameObject bulletPrefab;

    private RectTransform content;
    private Vector2 dragOffset = Vector2.zero;
    private bool isDragging;
    private float timer;

    private RectTransform rectTrans;
    [SerializeField] private Sprite deathSprite;
    [SerializeField] private Sprite idleSprite;
    [SerializeField] private Image imageBody;
    private Vector2 originalPos;
    private SoundUnit soundUnit;

    private void Start()
    {
        content = reference.GetReference<Transform>("Content").GetComponent<RectTransform>();
        gameManager = reference.GetReference<GameManager>("GameManager").GetComponent<GameManager_Invasions>();
        soundUnit = GetComponent<SoundUnit>();
        rectTrans = GetComponent<RectTransform>();
        // Start position saved for Revive.
        originalPos = rectTrans.anchoredPosition;
    }

    public void Revive()
    {
        imageBody.sprite = idleSprite;
        rectTrans.anchoredPosition = originalPos;
    }
    private void Update()
    {
        if (!gameManager.isGameOver)
        {
            if (isDragging)
            {
                // The timer starts at 0 when a drag begins, so the first shot comes after about
                // timerTotal seconds (0.8 by default). Later shots follow at the same spacing plus
                // one frame, since the reset frame adds no time.
                if (timer > timerTotal)
                {
                    timer = 0;
                    GameObject bullet = Instantiate(bulletPrefab, content);
                    bullet.transform.position = transform.position;
                    soundUnit.PlaySingleSFX(0, true);
                }
                else
                {
                    timer += Time.deltaTime;
                }
            }
        }
    }
    public void OnBeginDrag(PointerEventData e)
    {
        if (!gameManager.isGameOver)
        {
            isDragging = true;
            timer = 0;
            // Turns the anchored position into screen pixels as if the canvas were 800 units wide
            // with its anchor at the centre. Adding (400,225) measures from the bottom-left, and
            // the result is scaled by Screen.width/800. Example: anchored (0,0) on a 1600-wide
            // screen gives (800,450).
            dragOffset = e.position - (rectTrans.anchoredPosition + new Vector2(400, 225)) / 800 * Screen.width;
            gameManager.startSpecialTimer = false;
        }
    }
    public void OnDrag(PointerEventData e)
    {
        if (!gameManager.isGameOver)
        {
            Vector3 newPos;
            Vector2 newScreenPos = e.position - dragOffset;
            // Points too near an edge are dropped, not clamped, so the ship just stops at the
            // border. The top bound assumes 16:9 and uses integer division: 1600 wide gives
            // 1600/16*9-60 = 840.
            if (newScreenPos.x > 20 && newScreenPos.x < Screen.width - 20 &&
                newScreenPos.y > 10 && newScreenPos.y < Screen.width / 16 * 9 - 60)
            {
                // Projects the screen point onto the ship's own rectangle plane using the camera
                // that pressed it, then moves the ship there.
                if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTrans, newScreenPos, e.pressEventCamera, out newPos))
                {
                    rectTrans.position = newPos;
                }
            }
        }
    }
    public void OnEndDrag(PointerEventData e)
    {
        // Not gated on isGameOver, so shooting stops whenever the drag ends.
        isDragging = false;
    }
    public void Death()
    {
        soundUnit.PlaySingleSFX(1, true);
        imageBody.sprite = deathSprite;
        gameManager.GameOver();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            Death();
        }
    }
}
