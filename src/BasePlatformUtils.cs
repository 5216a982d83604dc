/*
 * Holds the virtual default of every platform call, all of which AndroidPlatformUtils overrides.
 * Each call returns at once; apart from hiding the loading dialog, nothing is ever reported back
 * to CrossPlatform, so no purchase result, item list or reward completion arrives.
 */
using UnityEngine;

/// <summary>
/// The bridge of a platform with no native side (editor, desktop): each call is logged, there is no
/// reward video, and a loading dialog that CrossPlatform raised is hidden again, since no native
/// answer will come.
/// </summary>
public class BasePlatformUtils
{
    public virtual void ShowAlertDialog(string msg, string btText)
    {
        Debug.Log("ShowAlertDialog: " + msg + " [" + btText + "]");
    }

    public virtual void InitAD()
    {
        Debug.Log("InitAD");
    }

    public virtual void InitBannerAD()
    {
        Debug.Log("InitBannerAD");
    }

    public virtual void ShowBannerAD(bool isBottom)
    {
        Debug.Log("ShowBannerAD: " + isBottom);
    }

    public virtual void HideBannerAD()
    {
        Debug.Log("HideBannerAD");
    }

    public virtual void LoadScreenAD()
    {
        Debug.Log("LoadScreenAD");
    }

    public virtual void LoadRewardAD()
    {
        Debug.Log("LoadRewardAD");
    }

    public virtual void ShowScreenAD()
    {
        Debug.Log("ShowScreenAD");
        HideLoaddingDialog();
    }

    public virtual bool IsNetworkAvailable()
    {
        // .NET reports true when any interface other than loopback or tunnel is up; it does not
        // check that a server can be reached.
        return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
    }

    public virtual void LoadCBScreenAD(string adid, string appsign)
    {
        Debug.Log("LoadCBScreenAD: " + adid);
    }

    public virtual void LoadVGScreenAD(string adid, string rewardPlacementid, string screenPlacementid)
    {
        Debug.Log("LoadVGScreenAD: " + adid);
    }

    public virtual void ShowRewardAD()
    {
        Debug.Log("ShowRewardAD: no reward video here");
        HideLoaddingDialog();
    }

    public virtual bool HasRewardAD()
    {
        // Always false; ShowRewardAD likewise reports no completion.
        return false;
    }

    public virtual void RateGame(string appid)
    {
        Debug.Log("RateGame: " + appid);
    }

    public virtual void LoginGameCenter()
    {
        Debug.Log("LoginGameCenter");
    }

    public virtual void PostScore(int score, string leaderboardId)
    {
        Debug.Log("PostScore: " + score + " to " + leaderboardId);
    }

    public virtual void ShowLeaderboard(string leaderboardId)
    {
        Debug.Log("ShowLeaderboard: " + leaderboardId);
    }

    public virtual void BuyItem(string itemId)
    {
        Debug.Log("BuyItem: " + itemId);
        // No purchase result follows, only the hidden dialog, so a caller waiting on one gets
        // nothing.
        HideLoaddingDialog();
    }

    public virtual void RestoreItems()
    {
        Debug.Log("RestoreItems");
        HideLoaddingDialog();
    }

    public virtual void GetAllPurchasableItems(string items)
    {
        Debug.Log("GetAllPurchasableItems: " + items);
        HideLoaddingDialog();
    }

    public virtual void ShareGame(string msg, string url, string img)
    {
        Debug.Log("ShareGame: " + msg + " " + url + " " + img);
    }

    public virtual void ShowWebView(string url)
    {
        Debug.Log("ShowWebView: " + url);
    }

    public virtual void GameSartupFinished()
    {
        Debug.Log("GameSartupFinished");
    }

    public virtual bool CheckAppIsInstalledByPackgeName(string packgeName)
    {
        // Every package counts as not installed.
        return false;
    }

    protected void HideLoaddingDialog()
    {
        // Calls the CrossPlatform instance directly with an empty message, with no native message
        // to wait for.
        CrossPlatform.Instance.HideLoaddingDialog(string.Empty);
    }
}
