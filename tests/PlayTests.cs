/*
 * Plays whole runs in each game mode through the GameTest helpers that steer the snake head into
 * balls and blocks and step past them. The tests read the result from the head's count label, the
 * score texts, the Rigidbody's forward speed and the game state. Together they cover ball and
 * block arithmetic, spawning ahead of the snake and clearing behind it, camera and light roll, the
 * speed-up pickup, game over with continue and its countdown, rebuilding the snake, and how ads
 * behave during play.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// The count label sits under Head, so reading it fails once the head has been destroyed.
    /// </summary>
    static string Count => Head.transform.Find("CountText").GetComponent<TextMeshPro>().text;
    /// <summary>
    /// This returns null rather than throwing when the named text object is not in the scene.
    /// </summary>
    static string Text(string name) => GameObject.Find(name)?.GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// Forward speed is the z velocity, because the run moves along +z.
    /// </summary>
    static float Speed => Head.GetComponent<Rigidbody>().velocity.z;

    [Theory]
    [InlineData(GameMode.Vortex_Mode)]
    [InlineData(GameMode.Spiral_Mode)]
    public void DragStartsThenBallsAddTheirNumberAndBlocksCostOneBallEach(GameMode mode)
    {
        OpenMode(mode);
        Player.Run("drag 0");
        Assert.Equal(GameState.Playing, TheGame.Instance.CurrentState);
        Assert.Equal("4", Count);
        var ball = Next(Tags.Ball);
        // The snake starts with 4 balls, and a ball pickup adds the number it shows.
        int balls = 4 + Number(ball);
        RunInto(ball);
        Pass(ball.position.z);
        Assert.Equal(balls.ToString(), Count);

        var block = Next(Tags.Block);
        int number = Number(block);
        RunInto(block);
        // The ball count is read after contact, because the block can start taking balls while the
        // snake pushes into it.
        balls = TheGame.Instance.CurrentBalls;
        Pass(block.position.z);
        Assert.True(block == null);
        Assert.Equal((balls - number).ToString(), Count);
        Assert.Equal(number.ToString(), Text("ScoreText"));
        // After the block, the count drops by the block's number, and that number is added to the
        // score.
        Assert.True(Speed > (mode == GameMode.Vortex_Mode ? 15 : 15));

        float z = Head.transform.position.z;
        var rings = GameObject.Find("Rings").transform.Cast<Transform>().Select(e => e.position.z).ToList();
        var tubes = GameObject.Find("Tube").transform.Cast<Transform>().Select(e => e.position.z).ToList();
        // Rings and tube pieces more than 19 units behind the head are gone, and new ones reach at
        // least 24 and 30 units ahead.
        Assert.True(rings.Min() >= z - 19 && rings.Max() >= z + 24);
        Assert.True(tubes.Min() >= z - 19 && tubes.Max() >= z + 30);
        var camera = GameObject.Find("Main Camera").transform;
        Assert.Equal(-10, camera.position.z - GameObject.Find("GameLogic").transform.position.z, 3);
        if (mode == GameMode.Spiral_Mode)
        {
            float roll = camera.eulerAngles.z, head = Head.transform.eulerAngles.z;
            // (roll - head + 540) % 360 - 180 maps the angle gap into -180..180, so 359 against 1
            // gives -2 and counts as near zero.
            Assert.Equal(0, Mathf.Abs((roll - head + 540) % 360 - 180), 1);
            Assert.Equal(roll, GameObject.Find("Directional Light").transform.eulerAngles.z, 1);
            int skin = TheGame.Instance.CurrentSkins;
            Assert.Equal("tube" + skin, GameObject.Find("Tube").transform.GetChild(0).GetComponent<MeshRenderer>().material.name);
            Assert.Equal("background" + skin, camera.Find("Quad").GetComponent<MeshRenderer>().material.name);
        }

        // Full rings made while the snake holds 2 balls each keep a block it can break.
        Head.GetComponent<SphereCollider>().enabled = false;
        // With the collider off the head passes through everything, and the ball count stays at 2
        // for the whole loop.
        TheGame.Instance.CurrentBalls = 2;
        var full = new HashSet<float>();
        for (int i = 0; i < 1500; i++)
        {
            EngineHost.Step();
            // A full ring is 8 blocks sharing one z. The set keys on z because the same ring stays
            // visible over many steps.
            foreach (var ring in GameObject.Find("Rings").transform.Cast<Transform>().Where(e => e.Find("block") != null).GroupBy(e => e.position.z).Where(g => g.Count() == 8))
            {
                Assert.True(ring.Min(Number) <= 2);
                full.Add(ring.Key);
            }
        }
        Assert.True(full.Count > 3);
    }

    [Fact]
    public void BlockHitWithNoBallLeftEndsTheRun()
    {
        OpenMode(GameMode.Vortex_Mode);
        Player.Run("drag 0");
        var block = Next(Tags.Block);
        RunInto(block);
        // Emptying the balls after contact makes this block the one that ends the run.
        TheGame.Instance.CurrentBalls = 0;
        Pass(block.position.z);
        Assert.Null(Head);
        // The run pauses rather than ending at once, which leaves the continue offer open. The
        // score stays 0 because the block was never broken.
        Assert.Equal(GameState.Pause, TheGame.Instance.CurrentState);
        Assert.Equal("0", Text("GameOverScoreText"));
    }

    [Theory]
    [InlineData(GameMode.Vortex_Mode, 72)]
    [InlineData(GameMode.Spiral_Mode, 60)]
    public void SpeedUpBoostsFor242UnitsBreakingBlocksWhole(GameMode mode, float boost)
    {
        OpenMode(mode);
        Player.Run("drag 0");
        var block = Next(Tags.Block);
        Steer(block);
        var rings = GameObject.Find("Rings");
        var prefab = mode == GameMode.Vortex_Mode ? rings.GetComponent<CreateBlockandBall>().SpeedupPrefabs : rings.GetComponent<CreateBlockandBallSpiral>().SpeedupPrefabs;
        // The pickup is placed 3 units ahead in the head's own lane so that the head runs straight
        // into it.
        var pickup = Object.Instantiate(prefab, Head.transform.position + Vector3.forward * 3, Head.transform.rotation);
        float start = 0;
        // Up to 60 steps are taken until the boost speed is reached, and start records the z where
        // the boost began.
        for (int i = 0; i < 60 && Speed < boost; i++) { EngineHost.Step(); start = Head.transform.position.z; }
        Assert.Equal(boost, Speed);
        Assert.True(Head.transform.Find("fire").gameObject.activeSelf);
        Assert.True(pickup == null);

        Pass(block.position.z - 6);
        string count = Count;
        int number = Number(block);
        Pass(block.position.z);
        Assert.True(block == null);
        Assert.Equal(number.ToString(), Text("ScoreText"));
        // While boosted, a block breaks whole: its number is scored but the ball count is
        // unchanged.
        Assert.Equal(count, Count);

        while (Head.transform.position.z - start < 238) EngineHost.Step();
        Assert.Equal(boost, Speed);
        EngineHost.Step(10);
        Assert.True(Speed < 20);
        Assert.False(Head.transform.Find("fire").gameObject.activeSelf);
    }

    [Theory]
    [InlineData(GameMode.Vortex_Mode, GameConstans.KEY_BEST_SCORE, PlatformConstants.leaderboard_id)]
    [InlineData(GameMode.Spiral_Mode, GameConstans.KEY_SPIRAL_BEST_SCORE, PlatformConstants.leaderboard_spiral_id)]
    public void GameOverShowsScoreAndBestThenContinueRebuildsTheSnakeAndALapseEndsIt(GameMode mode, string bestKey, string board)
    {
        // Storing a best of 1 makes any real score a new best, so the stored best changes while
        // the panel still shows the old one.
        GamePlayerPrefs.SetInt(bestKey, 1);
        OpenMode(mode);
        Player.Run("drag 0");
        Crash();
        Assert.Equal(GameState.Pause, TheGame.Instance.CurrentState);
        int score = int.Parse(Text("GameOverScoreText"));
        Assert.True(score > 1);
        Assert.Equal("1", Text("BestScoreText"));
        Assert.Equal(score, GamePlayerPrefs.GetInt(bestKey));
        Assert.True(Logged("leaderboard " + board + ": posted " + score));
        Assert.True(Logged("banner shown"));
        var pulse = GameObject.Find("ContinueButton").transform;
        Player.Run("wait 0.3");
        // The continue button pulses, so after 0.3 s its scale has grown past 1.
        Assert.True(pulse.localScale.x > 1.01f);
        Player.Run("wait 0.8");
        Assert.Equal("4", Text("TimeCountDownText"));

        Player.Run("click ContinueButton");
        Player.Run("wait 0.7");
        Assert.Equal(GameState.Playing, TheGame.Instance.CurrentState);
        Assert.True(Logged("reward video shown"));
        Assert.Null(GameObject.Find("GameOverPanel"));
        float z = Head.transform.position.z;
        Player.Run("wait 0.5");
        Assert.True(Head.transform.position.z > z + 5);

        // A second crash offers no continue, so waiting 5.1 s lets the countdown lapse into
        // GameOver.
        Crash();
        Assert.Equal(GameState.Pause, TheGame.Instance.CurrentState);
        Player.Run("wait 5.1");
        Assert.Equal(GameState.GameOver, TheGame.Instance.CurrentState);
        Assert.Null(GameObject.Find("TimeCountDownText"));
        Debug.Logs.Clear();
        // Leaving the game over screen with a tap shows an interstitial and brings back the start
        // panel for a new run.
        Player.Run("tap");
        Assert.True(Logged("interstitial shown"));
        Assert.NotNull(GameObject.Find("StartPanel"));
        Player.Run("drag 0");
        Assert.Equal(GameState.Playing, TheGame.Instance.CurrentState);
    }

    [Fact]
    public void ContinueRebuildsTheSnakeWhereItFirstHitTheBlockWithTheBallsItHadAndHomeReloads()
    {
        OpenMode(GameMode.Vortex_Mode);
        Player.Run("drag 0");
        int balls = 0;
        float contactZ = 0;
        Transform block = null;
        for (int i = 0; i < 40 && TheGame.Instance.CurrentState == GameState.Playing; i++)
        {
            // Ranking by -Number puts the highest-numbered block first. The loop stops once a
            // crash pauses the run, with at most 40 tries.
            block = Next(Tags.Block, e => -Number(e));
            RunInto(block);
            // The balls and the head's z are read at contact, because continuing rebuilds the
            // snake from this point.
            balls = TheGame.Instance.CurrentBalls;
            contactZ = Head.transform.position.z;
            Pass(block.position.z);
        }
        Player.Run("click ContinueButton");
        Player.Run("wait 0.3");
        Assert.Equal(GameState.WaitForContinue, TheGame.Instance.CurrentState);
        Assert.Equal(balls.ToString(), Count);
        Player.Run("drag 0");
        // While waiting to continue, a drag must not resume play.
        Assert.Equal(GameState.WaitForContinue, TheGame.Instance.CurrentState);
        // The rebuilt head sits between the first contact point and the block's position, and the
        // block itself has been removed.
        Assert.InRange(Head.transform.position.z, contactZ, block.position.z);
        Assert.True(block == null);

        Player.Run("wait 0.3");
        Crash();
        // Home reloads the Vortex scene with a fresh start panel and no game over panel.
        Player.Run("click HomeButton");
        Assert.Equal(GameConstans.VORTEX_MODE, Scene);
        Assert.NotNull(GameObject.Find("StartPanel"));
        Assert.Null(GameObject.Find("GameOverPanel"));
    }

    [Fact]
    public void GameOverPanelRatesSharesTheScoreAndShowsThisModesBoard()
    {
        OpenMode(GameMode.Vortex_Mode);
        Player.Run("drag 0");
        Crash();
        string score = Text("GameOverScoreText");
        Player.Run("click RateButton");
        Player.Run("click ShareButton");
        Assert.True(Logged("store page: market://details?id=" + PlatformConstants.app_id));
        // The share text has the score, the share link and the thumbnail, each separated by a
        // space.
        Assert.True(Logged("share: I scored " + score + " in the tube. Can you beat it? " + PlatformConstants.share_url + " " + PlatformConstants.share_thumbimg));
        UnityEngine.SceneManagement.SceneManager.LoadScene("StartScene");
        EngineHost.Step(2);
        Player.Run("click LeaderboardButton");
        // After one run the board's best equals the score just posted.
        Assert.True(Logged("leaderboard " + PlatformConstants.leaderboard_id + ": best " + score));
    }

    [Fact]
    public void BannerOnTheMenuHiddenInPlayAndNoBannerOrInterstitialOnceAdsAreRemoved()
    {
        Player.Start();
        Assert.True(Logged("banner shown"));
        // Ads are removed before play starts, so the later hide log is the only banner activity.
        CrossPlatform.Instance.OnBuyItemFinished(PlatformConstants.item_id_remove_ad + ":1");
        Player.Run("click PlayButton");
        Debug.Logs.Clear();
        Player.Run("drag 0");
        Assert.True(Logged("banner hidden"));
        Crash();
        Assert.Equal(GameState.Pause, TheGame.Instance.CurrentState);
        Player.Run("tap");
        // After ads are removed, neither a banner nor an interstitial appears at game over or when
        // leaving it.
        Assert.False(Logged("banner shown") || Logged("interstitial shown"));
    }
}
