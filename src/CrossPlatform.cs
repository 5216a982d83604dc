/*
 * Gives the rest of the game one scene object for ads, rating, leaderboards, purchases, sharing
 * and web views. Each call is forwarded to a BasePlatformUtils chosen in Awake by the running
 * platform. Calls that wait on the platform (screen or reward ads, buying, restoring, listing
 * items) first show a loading dialog. The public methods that take a message string do the
 * reverse, hiding that dialog or raising the matching UnityEvent. Awake must run before any use,
 * since it sets Instance, the utils object and the events.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;


public class CrossPlatform : MonoBehaviour
{

    /// <summary>
    /// Set once in Awake; every forwarding method dereferences it.
    /// </summary>
    BasePlatformUtils utils;
    private GameObject loaddingDialog;
    public UnityEvent OnLoaddingDialogShowEvent;
    public UnityEvent OnLoaddingDialogHideEvent;
    public UnityEvent OnRewardVideoCompleteEvent;
    public UnityEvent OnWaittingTaskFinishedEvent;

    public CrossPlatformEvent OnBuyItemFinishedEvent;
    public CrossPlatformEvent OnIAPRestoreFinishedEvent;
    public CrossPlatformEvent OnGetAllPurchasableItemsFinishedEvent;

    public UnityEvent OnShareGameFinishedEvent;

    public static CrossPlatform Instance
    {
        get { return sInstance; }
    }

    /// <summary>
    /// Each Awake overwrites sInstance, so if two of these are alive the later one wins.
    /// </summary>
    private void Awake()
    {
        sInstance = this;
        if (Application.platform == RuntimePlatform.Android)
        {
            utils = new AndroidPlatformUtils();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            utils = new iOSPlatformUtils();
        }
        else
        {
            utils = new BasePlatformUtils();
        }

        // Fresh events replace any listeners assigned in the Inspector, so listeners must be added
        // in code after this Awake.
        OnLoaddingDialogShowEvent = new UnityEvent();
        OnLoaddingDialogHideEvent = new UnityEvent();
        OnRewardVideoCompleteEvent = new UnityEvent();
        OnWaittingTaskFinishedEvent = new UnityEvent();
        OnBuyItemFinishedEvent = new CrossPlatformEvent();
        OnIAPRestoreFinishedEvent = new CrossPlatformEvent();
        OnGetAllPurchasableItemsFinishedEvent = new CrossPlatformEvent();
        OnShareGameFinishedEvent = new UnityEvent();

        // GameObject.Find only sees active objects, so the dialog must be active in the scene at
        // this point. It then stays hidden until a waiting call shows it.
        loaddingDialog = GameObject.Find("ScreenADLoaddingDialog");
        loaddingDialog.SetActive(false);

        this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
    }



    /// <summary>
    /// Startup is reported first, then ads are initialised, then login runs.
    /// </summary>
    void Start()
    {
        GameSartupFinished();
        InitAD();
        LoginGameCenter();
    }

    private static CrossPlatform sInstance = null;

    public void ShowAlertDialog(string msg, string bttext)
    {
        utils.ShowAlertDialog(msg, bttext);
    }


    public void InitAD()
    {
        utils.InitAD();
    }

    public void InitBanerAD()
    {
        utils.InitBannerAD();
    }

    public void ShowBannerAD(bool isBottom)
    {
        utils.ShowBannerAD(isBottom);
    }

    public void HideBannerAD()
    {
        utils.HideBannerAD();
    }

    public void LoadScreenAD()
    {
        utils.LoadScreenAD();
    }

    public void LoadRewardAD()
    {
        utils.LoadRewardAD();
    }

    /// <summary>
    /// The dialog stays up, and nothing in this class hides it except HideLoaddingDialog.
    /// </summary>
    public void ShowScreenAD()
    {
        ShowLoaddingDialog();
        utils.ShowScreenAD();
    }

    public void LoadCBScreenAD(string adid, string appsign)
    {
        utils.LoadCBScreenAD(adid, appsign);
    }

    public void LoadVGScreenAD(string adid, string rewardPlacementid, string screenPlacementid)
    {
        utils.LoadVGScreenAD(adid, rewardPlacementid, screenPlacementid);
    }

    public void ShowRewardAD()
    {
        ShowLoaddingDialog();
        utils.ShowRewardAD();
    }

    public bool HasRewardAD()
    {
        return utils.HasRewardAD();
    }

    public bool IsNetworkAvailable()
    {
        return utils.IsNetworkAvailable();
    }

    public void RateGame(string appid)
    {
        utils.RateGame(appid);
    }

    public void LoginGameCenter()
    {
        utils.LoginGameCenter();
    }

    public void PostScore(int score, string leaderboardId)
    {
        utils.PostScore(score, leaderboardId);
    }

    public void ShowLeaderboard(string leaderboardId)
    {
        utils.ShowLeaderboard(leaderboardId);
    }

    public void BuyItem(string itemId)
    {
        ShowLoaddingDialog();
        utils.BuyItem(itemId);
    }

    public void RestoreItems()
    {
        ShowLoaddingDialog();
        utils.RestoreItems();
    }

    public void GetAllPurchasableItems(string itemIds)
    {
        ShowLoaddingDialog();
        utils.GetAllPurchasableItems(itemIds);
    }

    public void ShareGame(string msg, string url, string img)
    {
        utils.ShareGame(msg, url, img);
    }

    public void ShowWebView(string url)
    {
        utils.ShowWebView(url);
    }


    public void GameSartupFinished()
    {
        utils.GameSartupFinished();
    }


    public bool CheckAppIsInstalledByPackgeName(string packgeName)
    {
        return utils.CheckAppIsInstalledByPackgeName(packgeName);
    }

    public void ShowLoaddingDialog()
    {
        if (loaddingDialog != null)
        {
            OnLoaddingDialogShowEvent.Invoke();
            loaddingDialog.SetActive(true);
        }
    }

    /// <summary>
    /// msg is ignored. The null check covers a dialog that was never found or has since been
    /// destroyed.
    /// </summary>
    public void HideLoaddingDialog(string msg)
    {
        if (loaddingDialog != null)
        {
            OnLoaddingDialogHideEvent.Invoke();
            loaddingDialog.SetActive(false);
        }
    }

    public void OnWaittingTaskFinished(string msg)
    {
        OnWaittingTaskFinishedEvent.Invoke();
    }

    public void RewardVideoComplete(string msg)
    {
        OnRewardVideoCompleteEvent.Invoke();
    }

    /// <summary>
    /// Passes msg through unchanged to the listeners.
    /// </summary>
    public void OnBuyItemFinished(string msg)
    {
        OnBuyItemFinishedEvent.Invoke(msg);
    }

    /// <summary>
    /// Raises the restore event once per call with the given item id.
    /// </summary>
    public void OnRestoreItemFinished(string itemId)
    {
        OnIAPRestoreFinishedEvent.Invoke(itemId);
    }

    public void OnGetAllPurchasableItemsFinished(string msg)
    {
        OnGetAllPurchasableItemsFinishedEvent.Invoke(msg);
    }

    public void OnShareGameSuccessed()
    {
        OnShareGameFinishedEvent.Invoke();
    }
}
