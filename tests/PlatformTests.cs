/*
 * Checks which native bridge CrossPlatform chooses for each runtime platform and how that bridge
 * answers. Bridge reads the private utils field by reflection, so the tests can assert its
 * concrete type after Player.Start has picked it from Application.platform. The Android test sends
 * requests through the fake current activity and counts each callback event. The desktop test
 * checks that the bridge has no reward video and never leaves the loading dialog open.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlatformTests : GameTest
{
    /// <summary>
    /// The field name "utils" must match the private instance field in CrossPlatform, or GetField
    /// returns null and the tests fail.
    /// </summary>
    static object Bridge => typeof(CrossPlatform).GetField("utils", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CrossPlatform.Instance);

    [Fact]
    public void BridgeAnswersThroughTheActivityAndRaisesEachCallbacksEvent()
    {
        Player.Start();
        // No platform is set here, so the default platform is expected to pick the Android bridge.
        Assert.IsType<AndroidPlatformUtils>(Bridge);
        TheGame.Instance.ShowAlertDialog("Network_Error", "OK");
        CrossPlatform.Instance.ShowWebView(PlatformConstants.my_web_view_url);
        Assert.True(Logged("alert: No network connection. [OK]"));
        Assert.True(Logged("web view: " + PlatformConstants.my_web_view_url));
        // The bridge's answer must match what the host machine reports about network availability.
        Assert.Equal(System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable(), CrossPlatform.Instance.IsNetworkAvailable());
        // Packages added to the fake activity's list count as installed.
        Android.UnityPlayer.currentActivity.InstalledPackages.Add("com.example.other");
        Assert.True(CrossPlatform.Instance.CheckAppIsInstalledByPackgeName("com.example.other"));
        Assert.False(CrossPlatform.Instance.CheckAppIsInstalledByPackgeName("com.example.missing"));

        string items = null;
        int shared = 0, rewarded = 0, waited = 0, shown = 0, hidden = 0;
        CrossPlatform.Instance.OnGetAllPurchasableItemsFinishedEvent.AddListener(m => items = m);
        CrossPlatform.Instance.OnShareGameFinishedEvent.AddListener(() => shared++);
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.AddListener(() => rewarded++);
        CrossPlatform.Instance.OnWaittingTaskFinishedEvent.AddListener(() => waited++);
        CrossPlatform.Instance.OnLoaddingDialogShowEvent.AddListener(() => shown++);
        CrossPlatform.Instance.OnLoaddingDialogHideEvent.AddListener(() => hidden++);
        CrossPlatform.Instance.GetAllPurchasableItems(PlatformConstants.item_id_remove_ad);
        CrossPlatform.Instance.ShareGame("msg", PlatformConstants.share_url, PlatformConstants.share_thumbimg);
        CrossPlatform.Instance.ShowRewardAD();
        // A single step delivers every callback for the three requests.
        EngineHost.Step();
        Assert.Contains(PlatformConstants.item_id_remove_ad, items);
        // Each request's own event fires once, but the loading dialog is shown and hidden twice
        // across the three requests.
        Assert.Equal(new[] { 1, 1, 1, 2, 2 }, new[] { shared, rewarded, waited, shown, hidden });
    }

    [Fact]
    public void DesktopBridgeHasNoRewardVideoAndHidesTheLoadingDialogAtOnce()
    {
        Application.platform = RuntimePlatform.LinuxPlayer;
        Player.Start();
        Assert.IsType<BasePlatformUtils>(Bridge);
        Assert.False(ADManager.HasRewardAD());
        var dialog = CrossPlatform.Instance.transform.Find("ScreenADLoaddingDialog").gameObject;
        CrossPlatform.Instance.BuyItem(PlatformConstants.item_id_remove_ad);
        // BuyItem returns with the dialog already hidden, because the desktop bridge only logs the
        // request.
        Assert.False(dialog.activeSelf);
        Assert.True(Logged("BuyItem: " + PlatformConstants.item_id_remove_ad));
    }

    [Fact]
    public void IPhoneGetsTheNativeBridge()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        Player.Start();
        Assert.IsType<iOSPlatformUtils>(Bridge);
    }
}
