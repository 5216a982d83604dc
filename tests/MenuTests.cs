/*
 * Drives the menu scenes the way a player would, through Player.Run commands and direct platform
 * callbacks, and checks the effects through the active Scene, stored preferences, sprite names and
 * Debug.Logs lines. Several tests seed GamePlayerPrefs before Player.Start so the menu opens
 * already set to a given mode or count. The tests cover the loading bar, play and mode switching,
 * sound toggling, the button bar animation, the rate, share and leaderboard buttons, ad removal
 * through billing and restore, and the schedule for the rate prompt.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Counts matching objects across the whole world, so objects that persist between scenes show
    /// up if they are duplicated.
    /// </summary>
    static int Count(string name) => EngineHost.World.Count(g => g.name == name);

    [Fact]
    public void LoadingFillsTheBarThenOpensStartSceneWithOneCopyOfEachGlobal()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        float filled = 0;
        // The loop steps until StartScene is open, with a cap of 200 steps. The ?? keeps the last
        // slider value once the loading scene and its slider are gone.
        for (int i = 0; i < 200 && Scene != "StartScene"; i++)
        {
            EngineHost.Step();
            filled = GameObject.Find("Slider")?.GetComponent<Slider>().value ?? filled;
        }
        Assert.Equal(100, filled);
        Assert.Equal("StartScene", Scene);
        var startup = new[] { "activity: startup finished", "ads: banner ready", "leaderboard: signed in" }
            .Select(text => Debug.Logs.FindIndex(l => l.Contains(text))).ToList();
        // Sorting the indexes must not change them, so the three startup lines appeared in this
        // order. The order check alone would still pass with a missing line at -1, which is why
        // the next assertion exists.
        Assert.Equal(startup.OrderBy(i => i), startup);
        Assert.DoesNotContain(-1, startup);
        Player.Run("click PlayButton");
        Assert.Equal(GameConstans.SPIRAL_MODE, Scene);
        // After two scene changes each global object must still exist exactly once.
        foreach (var global in new[] { "AudioManager", "CrossPlatform", "LeanLocalization" }) Assert.Equal(1, Count(global));
    }

    [Fact]
    public void PlayOpensTheStoredModesSceneThroughSpiralScenesRedirect()
    {
        Player.Start();
        Player.Run("click PlayButton");
        // Any drag starts the run, so the state must switch to Playing.
        Player.Run("drag -30");
        Assert.Equal(GameConstans.SPIRAL_MODE, Scene);
        Assert.Equal(GameState.Playing, TheGame.Instance.CurrentState);
        UnityEngine.SceneManagement.SceneManager.LoadScene("StartScene");
        EngineHost.Step(2);
        // Storing Vortex as the current mode is enough to make the same Play button open the
        // Vortex scene.
        GamePlayerPrefs.SetInt(GameConstans.KEY_CURRENT_MODE, (int)GameMode.Vortex_Mode);
        Player.Run("click PlayButton");
        Assert.Equal(GameConstans.VORTEX_MODE, Scene);
    }

    [Theory]
    [InlineData(GameMode.Spiral_Mode, GameMode.Vortex_Mode, GameConstans.VORTEX_MODE)]
    [InlineData(GameMode.Vortex_Mode, GameMode.Spiral_Mode, GameConstans.SPIRAL_MODE)]
    public void SwitchModeStoresTheOtherModeAndOpensItsScene(GameMode from, GameMode to, string scene)
    {
        GamePlayerPrefs.SetInt(GameConstans.KEY_CURRENT_MODE, (int)from);
        Player.Start();
        Player.Run("click ModeButton");
        Assert.Equal(scene, Scene);
        // Switching mode must both open the other mode's scene and store that mode for the next
        // launch.
        Assert.Equal((int)to, GamePlayerPrefs.GetInt(GameConstans.KEY_CURRENT_MODE));
    }

    [Fact]
    public void SoundButtonFlipsTheSettingAndItsSpriteAndSilencesClicks()
    {
        Player.Start();
        var sound = GameObject.Find("SoundButton").GetComponent<Image>();
        Assert.Equal("sound_on", sound.sprite.name);
        Player.Run("click SoundButton");
        Assert.Equal("sound_off", sound.sprite.name);
        // The logs are cleared so that only output from the clicks made while muted is checked.
        Debug.Logs.Clear();
        Player.Run("click RateButton");
        AudioManager.Instance.PlaySound(new AudioClip("coin"));
        // Neither a button click nor a direct PlaySound call may produce any sound log while sound
        // is off.
        Assert.False(Logged("sound"));
        Player.Run("click SoundButton");
        Assert.Equal("sound_on", sound.sprite.name);
        Player.Run("click RateButton");
        Assert.True(Logged("sound click"));
    }

    [Fact]
    public void ButtonBarScalesShutAndOpenIgnoringTapsMidWay()
    {
        Player.Start();
        var bar = GameObject.Find("ButtonBar").transform;
        Player.Run("click MenuButton");
        Player.Run("wait 0.1");
        // 0.1 s into closing, the bar is partly scaled.
        Assert.InRange(bar.localScale.y, 0.01f, 0.99f);
        // This tap comes mid-animation and is ignored, so the bar continues to close instead of
        // reversing.
        Player.Run("click MenuButton");
        Player.Run("wait 0.2");
        Assert.Equal(0, bar.localScale.y);
        // Buttons on a fully shut bar must not be offered as clickable.
        Assert.DoesNotContain(Player.Buttons(), b => b.name == "RateButton");
        Player.Run("click MenuButton");
        Player.Run("wait 0.3");
        // Reopening takes no more than 0.3 s to reach full scale.
        Assert.Equal(1, bar.localScale.y);
    }

    [Theory]
    [InlineData(GameMode.Spiral_Mode, PlatformConstants.leaderboard_spiral_id)]
    [InlineData(GameMode.Vortex_Mode, PlatformConstants.leaderboard_id)]
    public void StartMenuRatesSharesAndShowsTheStoredModesLeaderboard(GameMode mode, string board)
    {
        GamePlayerPrefs.SetInt(GameConstans.KEY_CURRENT_MODE, (int)mode);
        Player.Start();
        Player.Run("click LeaderboardButton");
        Player.Run("click RateButton");
        Player.Run("click ShareButton");
        // Spiral mode maps to leaderboard_spiral_id and Vortex to leaderboard_id. The best score
        // is 0 because nothing has been played yet.
        Assert.True(Logged("leaderboard " + board + ": best 0"));
        Assert.True(Logged("store page: market://details?id=" + PlatformConstants.app_id));
        Assert.True(Logged("share: Steer the snake down the tube with me! " + PlatformConstants.share_url));
    }

    [Fact]
    public void RemoveAdsWaitsForBillingWhichAnswersUnpaidAndOnlyAPaidOrRestoredItemEndsAds()
    {
        Player.Start();
        var dialog = CrossPlatform.Instance.transform.Find("ScreenADLoaddingDialog").gameObject;
        Click("RemoveAdsButton");
        Assert.True(dialog.activeSelf);
        // One step is enough for billing to answer, and the loading dialog closes on that answer.
        EngineHost.Step();
        Assert.False(dialog.activeSelf);
        Assert.True(Logged("billing: " + PlatformConstants.item_id_remove_ad + " not paid"));
        Player.Run("click RestoreButton");
        // Restore does not show the loading dialog.
        Assert.False(dialog.activeSelf);
        // A purchase of a different item id must leave ads running.
        CrossPlatform.Instance.OnBuyItemFinished("other.item:1");
        Debug.Logs.Clear();
        ADManager.showBannerAD(true);
        ADManager.ShowScreenAD();
        Assert.True(Logged("banner shown") && Logged("interstitial shown"));

        // Only the remove-ads item id with a ":1" result turns off banners and interstitials.
        // Reward videos keep working because they are requested by the player.
        CrossPlatform.Instance.OnBuyItemFinished(PlatformConstants.item_id_remove_ad + ":1");
        Debug.Logs.Clear();
        ADManager.showBannerAD(true);
        ADManager.ShowScreenAD();
        ADManager.ShowRewardAD();
        EngineHost.Step();
        Assert.False(Logged("banner shown") || Logged("interstitial shown"));
        Assert.True(Logged("reward video shown"));
    }

    [Fact]
    public void RestoredItemEndsAds()
    {
        Player.Start();
        // A restored remove-ads item has the same effect as buying it.
        CrossPlatform.Instance.OnRestoreItemFinished(PlatformConstants.item_id_remove_ad);
        Debug.Logs.Clear();
        ADManager.ShowScreenAD();
        Assert.False(Logged("interstitial shown"));
    }

    static bool PromptShown() => GameObject.Find("RequesRatePanel(Clone)") != null;

    [Fact]
    public void RatePromptComesOnThe3rdThen6thThenEvery9thStartAndRatingEndsIt()
    {
        Player.Start();
        var shownAt = new System.Collections.Generic.List<int>();
        for (int start = 1; start <= 27; start++)
        {
            // Scene 1 is reloaded and stepped twice to count as another start.
            if (start > 1) { UnityEngine.SceneManagement.SceneManager.LoadScene(1); EngineHost.Step(2); }
            if (PromptShown()) shownAt.Add(start);
        }
        // The gaps are 3, then 6, then 9 and 9, so the prompt appears on starts 3, 9, 18 and 27.
        // Closing the prompt does not stop this schedule.
        Assert.Equal(new[] { 3, 9, 18, 27 }, shownAt);
        Player.Run("click CloseButton");
        Assert.False(PromptShown());

        // Resetting both counters restarts the schedule for the next part.
        GamePlayerPrefs.SetInt("startup_count_for_rate", 0);
        GamePlayerPrefs.SetInt("wait_count_for_rate", 0);
        var canvas = GameObject.Find("Canvas").transform;
        var restartsAt = new System.Collections.Generic.List<int>();
        for (int restart = 1; restart <= 27; restart++)
        {
            RequestRateLogic.showRateDialog(canvas);
            EngineHost.Step();
            if (PromptShown()) { restartsAt.Add(restart); Player.Run("click LikeButton"); Player.Run("click NoThanksButton"); }
        }
        // Liking and then declining to rate spaces the prompts 6, 9 and then 12 calls apart.
        Assert.Equal(new[] { 6, 15, 27 }, restartsAt);

        // Setting the count to 11 lines the next showRateDialog call up with a prompt.
        GamePlayerPrefs.SetInt("startup_count_for_rate", 11);
        RequestRateLogic.showRateDialog(canvas);
        EngineHost.Step();
        Player.Run("click LikeButton");
        Assert.Null(GameObject.Find("LikePanel"));
        Player.Run("click RateNowButton");
        Assert.False(PromptShown());
        Assert.True(Logged("store page: market://details?id=" + PlatformConstants.app_id));
        // Once the player rates, no later start may show the prompt again.
        for (int start = 0; start < 9; start++) { UnityEngine.SceneManagement.SceneManager.LoadScene(1); EngineHost.Step(2); Assert.False(PromptShown()); }
    }
}
