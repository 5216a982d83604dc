/*
 * Button handlers for the two-step rating prompt. like swaps the first panel for the rating panel,
 * and the other buttons close the whole prompt after a click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RequestRatePanel : MonoBehaviour
{

    public GameObject requestLikePanel;

    public GameObject requestRatePanel;

    //X按钮点击回调
    public void dontLike()
    {
        AudioManager.Instance.PlayClickSound();
        Destroy(this.gameObject);

        Resources.UnloadUnusedAssets();
    }

    //like
    public void like()
    {
        AudioManager.Instance.PlayClickSound();
        Destroy(requestLikePanel);

        requestRatePanel.SetActive(true);
    }

    //no thanks
    public void noThanks()
    {
        AudioManager.Instance.PlayClickSound();
        Destroy(this.gameObject);
        Resources.UnloadUnusedAssets();
    }

    public void rate()
    {
        AudioManager.Instance.PlayClickSound();

        // A nonzero KEY_HAS_RATED stops RequestRateLogic from counting or prompting again.
        GamePlayerPrefs.SetInt(RequestRateLogic.KEY_HAS_RATED, 1);
        CrossPlatform.Instance.RateGame(PlatformConstants.app_id);
        Destroy(this.gameObject);
        Resources.UnloadUnusedAssets();
    }


}
