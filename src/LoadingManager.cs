/*
 * Shows a progress bar while the scene named in GlobalSettings.CURRENT_LOADING_SCENE loads in the
 * background. Activation is held back until the bar reaches 100 and more than timerLoadingTotal
 * seconds have passed. The StartLoading coroutine advances displayProgress, Update draws it, and
 * FinishLoading releases the scene after a fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    [SerializeField]
    private int bar_Width = 1200;
    [SerializeField]
    private int bar_Height = 30;

    [SerializeField]
    private Text text_Loading;
    [SerializeField]
    private RectTransform bar_Loading;
    [SerializeField]
    private Animator blackMask;

    [SerializeField]
    private float timerLoading;
    [SerializeField]
    private float timerLoadingTotal = 3.0f;

    private int displayProgress = 0;
    private int toProgress = 0;

    AsyncOperation op;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(StartLoading(GlobalSettings.CURRENT_LOADING_SCENE));
    }

    // Update is called once per frame
    void Update()
    {
        SetLoadingBar(displayProgress);

        if (timerLoading > timerLoadingTotal)
        {
            if (displayProgress >= 100)
            {
                blackMask.SetTrigger("FadeOut");

                // Activation is released 2.1 s after the fade is triggered, giving the mask
                // animation time to play.
                Invoke("FinishLoading", 2.1f);
            }
        }
        else
        {
            timerLoading += Time.deltaTime;
        }
    }

    void FinishLoading()
    {
        op.allowSceneActivation = true;
    }
    
    IEnumerator StartLoading(string sceneName)
    {
        yield return new WaitForSeconds(0.5f);
        op = SceneManager.LoadSceneAsync(sceneName);
        // With activation disabled, Unity holds progress at 0.9, which is why the loop below stops
        // there.
        op.allowSceneActivation = false;
        bar_Loading.gameObject.SetActive(true);

        //Loading
        while (op.progress < 0.9f)
        {
            toProgress = Mathf.RoundToInt(op.progress * 100);
            // The shown percentage climbs one point per frame toward the real value, so the bar
            // never jumps.
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForEndOfFrame(); 
        }


        toProgress = 100;
        while (displayProgress < toProgress)
        {
            // After the 90% point, the bar fills in steps of 10 per frame, clamped to exactly 100.
            displayProgress += 10;
            if(displayProgress > toProgress)
            {
                displayProgress = toProgress;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    void SetLoadingBar(int progress)
    {
        text_Loading.text = "" + progress + "%";
        bar_Loading.sizeDelta = BarRatioCalculation(progress, 100);
    }

    Vector2 BarRatioCalculation(float numerator, float denominator)
    {
        // Example: 45 of 100 with the default width of 1200 gives a 540-pixel bar.
        float iWidth = Mathf.Max(0, bar_Width * (numerator / denominator));

        return new Vector2(iWidth, bar_Height);
    }
}
