/*
 * Runs a timed start countdown. Each second it shows the next of four texts with a sound, then it
 * triggers the Shrinking animation and destroys its object. The static COUNTDOWN flag stays true
 * until the shrinking step, so other code can check whether the countdown is still running.
 */
using UnityEngine;

public class CountDownController : MonoBehaviour
{
    public static bool COUNTDOWN = true;
    [SerializeField] private GameObject[] countDownTexts;
    private SoundUnit soundUnit;
    private Animator anim;


    private void Start()
    {
        // Reset in each Start because a static value keeps its last value across scene loads.
        COUNTDOWN = true;
        soundUnit = GetComponent<SoundUnit>();
        Invoke("ShowText0", 1f);
        Invoke("ShowText1", 2f);
        Invoke("ShowText2", 3f);
        Invoke("ShowText3", 4f);
        Invoke("Shrinking", 5f);
        Invoke("DestroySelf", 6f);
        // Assigning anim after scheduling is fine, since Shrinking first needs it five seconds
        // later.
        anim = GetComponent<Animator>();
    }
    private void ShowText0()
    {
        countDownTexts[0].SetActive(true);
        soundUnit.PlaySingleSFX(0, false);
    }
    private void ShowText1()
    {
        countDownTexts[0].SetActive(false);
        countDownTexts[1].SetActive(true);
        soundUnit.PlaySingleSFX(0, false);

    }
    private void ShowText2()
    {
        countDownTexts[1].SetActive(false);
        countDownTexts[2].SetActive(true);
        soundUnit.PlaySingleSFX(0, false);

    }
    private void ShowText3()
    {
        countDownTexts[2].SetActive(false);
        countDownTexts[3].SetActive(true);
        // The last text plays sound index 1 instead of the index 0 used by the earlier three.
        soundUnit.PlaySingleSFX(1, false);
    }
    private void Shrinking()
    {
        COUNTDOWN = false;
        anim.SetTrigger("Shrinking");
    }
    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
