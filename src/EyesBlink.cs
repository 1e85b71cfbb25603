/*
 * Blinks a sprite at random through a state machine in Update: 0 waits, 1 squashes the Y scale, 2
 * holds the closed-eyes sprite, and 3 stretches back with the open sprite. Reset records the
 * current sprite as the open one.
 */
using UnityEngine;

public class EyesBlink : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private Sprite closeEyesSprite;

    /// <summary>
    /// Chance of a blink on each frame. At 0.001 and 60 fps, that is one blink every 1000 frames on
    /// average, about 17 seconds.
    /// </summary>
    [SerializeField]
    private float blinkRate = 0.001f;
    [SerializeField]
    private float keepClosingTimerTotal = 0.5f;

    private int blinkState;
    private Sprite originalEyesSprite;
    private float keepClosingTimer;

    private void Start()
    {
        Reset();
    }

    /// <summary>
    /// Calling Reset while the eyes are closed would record the closed sprite as the open one.
    /// </summary>
    public void Reset()
    {
        originalEyesSprite = spriteRenderer.sprite;
        blinkState = 0;
        keepClosingTimer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (blinkState == 0)
        {
            if (Random.value < blinkRate)
            {
                blinkState = 1;
            }
        }
        else if (blinkState == 1)
        {
            // Shrinks at 20 units per second, so going from 1 to 0.7 takes about 0.015 s.
            transform.localScale -= new Vector3(0, Time.deltaTime * 20, 0);
            if (transform.localScale.y <= 0.7f)
            {
                transform.localScale = Vector3.one;
                spriteRenderer.sprite = closeEyesSprite;
                blinkState = 2;
            }
        }
        else if (blinkState == 2)
        {
            if (keepClosingTimer > keepClosingTimerTotal)
            {
                keepClosingTimer = 0;
                // Reopening starts flattened at 0.1 and grows at 15 per second, taking about 0.06
                // s to reach full height.
                transform.localScale = new Vector3(1, 0.1f, 1);
                spriteRenderer.sprite = originalEyesSprite;
                blinkState = 3;
            }
            else
            {
                keepClosingTimer += Time.deltaTime;
            }
        }
        else if (blinkState == 3)
        {
            transform.localScale += new Vector3(0, Time.deltaTime * 15, 0);
            if (transform.localScale.y >= 1)
            {
                transform.localScale = Vector3.one;
                blinkState = 0;
            }
        }
    }
}
