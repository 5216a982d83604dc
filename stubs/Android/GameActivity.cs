// Stand-in for the game's Android activity and the ad, billing, leaderboard and share services
// behind it: what AndroidPlatformUtils calls. It answers as they would, through UnitySendMessage to
// "CrossPlatform". Billing answers every purchase unpaid and restores nothing.
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;

namespace Android
{
    public class GameActivity
    {
        /// <summary>Packages on this phone besides the game.</summary>
        public readonly HashSet<string> InstalledPackages = new HashSet<string>();
        readonly Dictionary<string, int> mBestScores = new Dictionary<string, int>();
        bool mScreenAdLoaded, mRewardAdLoaded;

        static void Answer(string method, string message = "") => UnityPlayer.UnitySendMessage("CrossPlatform", method, message);

        public void GameSartupFinished() { Debug.Log("activity: startup finished"); }
        public void ShowAlertDialog(string msg, string btText) { Debug.Log("alert: " + msg + " [" + btText + "]"); }
        public void ShowWebView(string url) { Debug.Log("web view: " + url); }
        public bool IsNetworkAvailable() { return NetworkInterface.GetIsNetworkAvailable(); }
        public bool CheckAppIsInstalledByPackgeName(string packageName) { return InstalledPackages.Contains(packageName); }

        public void InitAD() { InitBannerAD(); LoadScreenAD(); LoadRewardAD(); }
        public void InitBannerAD() { Debug.Log("ads: banner ready"); }
        public void ShowBannerAD(bool isBottom) { Debug.Log("ads: banner shown" + (isBottom ? " at the bottom" : " at the top")); }
        public void HideBannerAD() { Debug.Log("ads: banner hidden"); }
        public void LoadScreenAD() { mScreenAdLoaded = true; }
        public void LoadRewardAD() { mRewardAdLoaded = true; }
        public void LoadCBScreenAD(string adid, string appsign) { LoadScreenAD(); }
        public void LoadVGScreenAD(string adid, string rewardPlacementid, string screenPlacementid) { LoadScreenAD(); LoadRewardAD(); }
        public bool HasRewardAD() { return mRewardAdLoaded; }

        public void ShowScreenAD()
        {
            if (mScreenAdLoaded) Debug.Log("ads: interstitial shown");
            Answer("HideLoaddingDialog");
            LoadScreenAD();
        }

        public void ShowRewardAD()
        {
            if (mRewardAdLoaded)
            {
                Debug.Log("ads: reward video shown");
                Answer("RewardVideoComplete");
            }
            Answer("HideLoaddingDialog");
            Answer("OnWaittingTaskFinished");
            LoadRewardAD();
        }

        public void RateGame(string appid) { Debug.Log("store page: market://details?id=" + appid); }
        public void LoginGameCenter() { Debug.Log("leaderboard: signed in"); }

        public void PostScore(int score, string leaderboardId)
        {
            mBestScores.TryGetValue(leaderboardId, out int best);
            mBestScores[leaderboardId] = System.Math.Max(best, score);
            Debug.Log("leaderboard " + leaderboardId + ": posted " + score);
        }

        public void ShowLeaderboard(string leaderboardId)
        {
            mBestScores.TryGetValue(leaderboardId, out int best);
            Debug.Log("leaderboard " + leaderboardId + ": best " + best);
        }

        public void BuyItem(string itemId)
        {
            Debug.Log("billing: " + itemId + " not paid");
            Answer("OnBuyItemFinished", itemId + ":0");
            Answer("HideLoaddingDialog");
        }

        public void RestoreItems()
        {
            Debug.Log("billing: nothing to restore");
            Answer("HideLoaddingDialog");
        }

        public void GetAllPurchasableItems(string items)
        {
            var ids = items.Split(',').Select(id => "{\"Identifer\":\"" + id.Trim() + "\"}");
            Answer("OnGetAllPurchasableItemsFinished", "[" + string.Join(",", ids) + "]");
            Answer("HideLoaddingDialog");
        }

        public void ShareGame(string msg, string url, string img)
        {
            Debug.Log("share: " + msg + " " + url + " " + img);
            Answer("OnShareGameSuccessed");
        }
    }
}
