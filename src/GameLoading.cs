/*
 * Loads StartScene in the background behind a progress bar counting 0 to 100, and holds activation
 * until the bar reaches 100.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameLoading : MonoBehaviour
{

    public GameObject TitleGame;

    public Slider slider;

    private AsyncOperation mAsyncOperation;

    private int progress = 0;

    void Start()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        string scenename = "StartScene";
        mAsyncOperation = SceneManager.LoadSceneAsync(scenename);
        // While activation is held, AsyncOperation.progress stops at 0.9, so the first loop waits
        // only for values above 0.85.
        mAsyncOperation.allowSceneActivation = false;

        float count = 0;
        while (mAsyncOperation.progress <= 0.85f)
        {
            // The bar climbs one step at a time toward the real progress, waiting a frame after
            // every third step.
            while (progress < (int)(mAsyncOperation.progress * 100))
            {
                progress++;
                slider.value = progress;

                count++;
                if (count % 3 == 0)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            yield return null;
        }

        // From wherever the bar stands, it fills to 100 at two steps per frame before the scene is
        // let through.
        while (progress < 100)
        {
            progress++;
            slider.value = progress;
            count++;
            if (count % 2 == 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        mAsyncOperation.allowSceneActivation = true;
    }
}
