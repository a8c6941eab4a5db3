/*
 * Loads a scene asynchronously by build index while driving a slider. Activation is held back
 * until loading reaches 0.9 and the bar has been filled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadControl : MonoBehaviour {
    public Slider LoadingSlider;
    public void LoadGame(int SenceIndex)
    {
        StartCoroutine(StartLoading(SenceIndex));
    }
    IEnumerator StartLoading(int scene)
    {
        float displayProgress = 0;
        float toProgress = 1;
        // The initial delay in seconds equals the scene index; for example, index 2 waits 2 s
        // before loading starts.
        yield return new WaitForSeconds(scene);
        AsyncOperation op = SceneManager.LoadSceneAsync(scene);
        op.allowSceneActivation = false;
        // While activation is held, Unity reports progress only up to 0.9, which is why the check
        // stops there.
        yield return new WaitUntil(() => SetLoadingPercentage(op.progress) == true);

        displayProgress = op.progress;
        while(displayProgress < toProgress)
        {
            displayProgress += 0.1f;
            LoadingSlider.value = displayProgress;
            yield return new WaitForEndOfFrame();
        }
        op.allowSceneActivation = true;
    }
    bool SetLoadingPercentage(float value)
    {
        LoadingSlider.value = value;

        if (value >= 0.9f)
        {
            return true;
        }
        return false;
    }
}
