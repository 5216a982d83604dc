/*
 * Hands every platform call to Java through Unity's JNI wrappers, so the logging and
 * loading-dialog hiding of BasePlatformUtils never run here; what each Java method does, including
 * any later answer, rests with the activity.
 */
using UnityEngine;

/// <summary>
/// Each call goes to the method of the same name on the game's Android activity; results arrive
/// later through CrossPlatform callbacks.
/// </summary>
public class AndroidPlatformUtils : BasePlatformUtils
{
    /// <summary>
    /// Fetched once in the constructor; every later call goes to this same activity object.
    /// </summary>
    private AndroidJavaObject mActivity;

    public AndroidPlatformUtils()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // currentActivity is the static field of UnityPlayer that holds the running activity.
        mActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public override void ShowAlertDialog(string msg, string btText)
    {
        // Call without a type argument invokes a void Java method, found at run time by this exact
        // name and the Java types of its arguments, here two Strings; renaming either side breaks
        // the call.
        mActivity.Call("ShowAlertDialog", msg, btText);
    }

    public override void InitAD()
    {
        mActivity.Call("InitAD");
    }

    public override void InitBannerAD()
    {
        mActivity.Call("InitBannerAD");
    }

    public override void ShowBannerAD(bool isBottom)
    {
        // The C# bool crosses as a Java boolean.
        mActivity.Call("ShowBannerAD", isBottom);
    }

    public override void HideBannerAD()
    {
        mActivity.Call("HideBannerAD");
    }

    public override void LoadScreenAD()
    {
        mActivity.Call("LoadScreenAD");
    }

    public override void LoadRewardAD()
    {
        mActivity.Call("LoadRewardAD");
    }

    public override void ShowScreenAD()
    {
        mActivity.Call("ShowScreenAD");
    }

    public override bool IsNetworkAvailable()
    {
        // Call<bool> runs the Java method and returns its boolean result directly.
        return mActivity.Call<bool>("IsNetworkAvailable");
    }

    public override void LoadCBScreenAD(string adid, string appsign)
    {
        mActivity.Call("LoadCBScreenAD", adid, appsign);
    }

    public override void LoadVGScreenAD(string adid, string rewardPlacementid, string screenPlacementid)
    {
        mActivity.Call("LoadVGScreenAD", adid, rewardPlacementid, screenPlacementid);
    }

    public override void ShowRewardAD()
    {
        mActivity.Call("ShowRewardAD");
    }

    public override bool HasRewardAD()
    {
        return mActivity.Call<bool>("HasRewardAD");
    }

    public override void RateGame(string appid)
    {
        mActivity.Call("RateGame", appid);
    }

    public override void LoginGameCenter()
    {
        mActivity.Call("LoginGameCenter");
    }

    public override void PostScore(int score, string leaderboardId)
    {
        // The score crosses as a Java int and the id as a String.
        mActivity.Call("PostScore", score, leaderboardId);
    }

    public override void ShowLeaderboard(string leaderboardId)
    {
        mActivity.Call("ShowLeaderboard", leaderboardId);
    }

    public override void BuyItem(string itemId)
    {
        mActivity.Call("BuyItem", itemId);
    }

    public override void RestoreItems()
    {
        mActivity.Call("RestoreItems");
    }

    public override void GetAllPurchasableItems(string items)
    {
        mActivity.Call("GetAllPurchasableItems", items);
    }

    public override void ShareGame(string msg, string url, string img)
    {
        mActivity.Call("ShareGame", msg, url, img);
    }

    public override void ShowWebView(string url)
    {
        mActivity.Call("ShowWebView", url);
    }

    public override void GameSartupFinished()
    {
        // The spelling must match the Java method name exactly, including its misspelling.
        mActivity.Call("GameSartupFinished");
    }

    public override bool CheckAppIsInstalledByPackgeName(string packgeName)
    {
        return mActivity.Call<bool>("CheckAppIsInstalledByPackgeName", packgeName);
    }
}
