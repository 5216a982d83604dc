/*
 * Implements the BasePlatformUtils calls for iOS by forwarding each one unchanged to a native
 * function linked into the app through DllImport("__Internal"). CrossPlatform creates this class
 * only on IPhonePlayer, so these native symbols are reached only there. Every override is a single
 * call with the same arguments. Only IsNetworkAvailable and HasRewardAD return a value; the rest
 * are void.
 */
using System.Runtime.InteropServices;

public class iOSPlatformUtils : BasePlatformUtils
{
    /// <summary>
    /// Each EntryPoint names the C symbol to call and must match a function compiled into the iOS
    /// build. String arguments cross as C strings.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "ShowAlertDialog_")]
    static extern void ShowAlertDialog_(string msg, string bttext);

    [DllImport("__Internal", EntryPoint = "InitAD_")]
    static extern void InitAD_();

    [DllImport("__Internal", EntryPoint = "InitBannerAD_")]
    static extern void InitBannerAD_();

    [DllImport("__Internal", EntryPoint = "ShowBannerAD_")]
    static extern void ShowBannerAD_(bool isBottom);

    [DllImport("__Internal", EntryPoint = "HideBannerAD_")]
    static extern void HideBannerAD_();

    [DllImport("__Internal", EntryPoint = "LoadScreenAD_")]
    static extern void LoadScreenAD_();

    [DllImport("__Internal", EntryPoint = "LoadRewardAD_")]
    static extern void LoadRewardAD_();

    [DllImport("__Internal", EntryPoint = "ShowScreenAD_")]
    static extern void ShowScreenAD_();

    /// <summary>
    /// With no MarshalAs, the bool result is read as a 4-byte integer, where nonzero means true.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "isNetworkAvailable_")]
    static extern bool isNetworkAvailable_();

    [DllImport("__Internal", EntryPoint = "LoadCBScreenAD_")]
    static extern void LoadCBScreenAD_(string adid, string appsign);

    [DllImport("__Internal", EntryPoint = "LoadVGScreenAD_")]
    static extern void LoadVGScreenAD_(string adid, string rewardPlacementid, string screenPlacementid);

    [DllImport("__Internal", EntryPoint = "ShowRewardAD_")]
    static extern void ShowRewardAD_();

    /// <summary>
    /// Uses the same bool marshalling as isNetworkAvailable_.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "HasRewardAD_")]
    static extern bool HasRewardAD_();

    [DllImport("__Internal", EntryPoint = "RateGame_")]
    static extern void RateGame_(string appid);

    [DllImport("__Internal", EntryPoint = "LoginGameCenter_")]
    static extern void LoginGameCenter_();

    [DllImport("__Internal", EntryPoint = "PostScore_")]
    static extern void PostScore_(int score, string leaderboardId);

    [DllImport("__Internal", EntryPoint = "ShowLeaderboard_")]
    static extern void ShowLeaderboard_(string leaderboardId);

    [DllImport("__Internal", EntryPoint = "BuyItem_")]
    static extern void BuyItem_(string itemId);

    [DllImport("__Internal", EntryPoint = "RestoreItems_")]
    static extern void RestoreItems_();

    /// <summary>
    /// Takes a single string, so any list of item ids must already be packed into it by the caller.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "GetAllPurchasableItems_")]
    static extern void GetAllPurchasableItems_(string items);

    [DllImport("__Internal", EntryPoint = "ShareGame_")]
    static extern void ShareGame_(string msg, string url, string img);

    [DllImport("__Internal", EntryPoint = "ShowWebView_")]
    static extern void ShowWebView_(string url);

    [DllImport("__Internal", EntryPoint = "GameSartupFinished_")]
    static extern void GameSartupFinished_();

    public override void ShowAlertDialog(string msg, string btText)
    {
        ShowAlertDialog_(msg, btText);
    }


    /// <summary>
    /// CrossPlatform.Start calls this after GameSartupFinished and before LoginGameCenter.
    /// </summary>
    public override void InitAD()
    {
        InitAD_();
    }

    public override void InitBannerAD()
    {
        InitBannerAD_();
    }

    public override void ShowBannerAD(bool isBottom)
    {
        ShowBannerAD_(isBottom);
    }
    public override void HideBannerAD()
    {
        HideBannerAD_();
    }

    public override void LoadScreenAD()
    {
        LoadScreenAD_();
    }

    public override void LoadRewardAD()
    {
        LoadRewardAD_();
    }


    public override void ShowScreenAD()
    {
        ShowScreenAD_();
    }


    /// <summary>
    /// Calls the lowercase isNetworkAvailable_ entry point.
    /// </summary>
    public override bool IsNetworkAvailable()
    {
        return isNetworkAvailable_();
    }


    /// <summary>
    /// Both ids are passed through as given, with no checks on this side.
    /// </summary>
    public override void LoadCBScreenAD(string adid, string appsign)
    {
        LoadCBScreenAD_(adid, appsign);
    }

    public override void LoadVGScreenAD(string adid, string rewardPlacementid, string screenPlacementid)
    {
        LoadVGScreenAD_(adid, rewardPlacementid, screenPlacementid);
    }

    /// <summary>
    /// Returns as soon as the native call returns; CrossPlatform has already shown its loading
    /// dialog by then.
    /// </summary>
    public override void ShowRewardAD()
    {
        ShowRewardAD_();
    }


    public override bool HasRewardAD()
    {
        return HasRewardAD_();
    }


    /// <summary>
    /// RequestRatePanel.rate reaches this with PlatformConstants.app_id.
    /// </summary>
    public override void RateGame(string appid)
    {
        RateGame_(appid);
    }

    public override void LoginGameCenter()
    {
        LoginGameCenter_();
    }

    public override void PostScore(int score, string leaderboardId)
    {
        PostScore_(score, leaderboardId);
    }

    public override void ShowLeaderboard(string leaderboardId)
    {
        ShowLeaderboard_(leaderboardId);
    }

    /// <summary>
    /// The loading dialog is already up, and the purchase outcome is not returned here.
    /// </summary>
    public override void BuyItem(string itemId)
    {
        BuyItem_(itemId);
    }

    public override void RestoreItems()
    {
        RestoreItems_();
    }

    public override void GetAllPurchasableItems(string items)
    {
        GetAllPurchasableItems_(items);
    }

    public override void ShareGame(string msg, string url, string img)
    {
        ShareGame_(msg, url, img);
    }

    public override void ShowWebView(string url)
    {
        ShowWebView_(url);
    }


    /// <summary>
    /// This is the first platform call that CrossPlatform.Start makes.
    /// </summary>
    public override void GameSartupFinished()
    {
        GameSartupFinished_();
    }

}
