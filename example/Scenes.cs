// The scenes and prefabs of the game as the Unity project would hold them: only the objects, names
// and fields that the code looks up or has wired. Materials, sprites and clips are blank placeholders.
using System;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene and prefab the game needs inside one EngineHost.Build call. Shared prefabs
/// for audio, the platform bridge and localization are made once and reach each scene through an
/// InitGlobalObject that the loading and both mode scenes create. The rate panel is stored as a
/// resource, and one Pieces set of play prefabs serves the spiral and vortex scenes alike. Every
/// button is wired by target and method name, so Player clicks reach the same handlers a tap would.
/// </summary>
public static class Scenes
{
    /// <summary>Radius at which the snake and the ring elements run along the tube wall.</summary>
    const float WallRadius = 4f;

    public static void Register()
    {
        EngineHost.Build(() =>
        {
            // The AudioSource is on the prefab from creation, so AudioManager's Awake finds it
            // with GetComponent.
            var audio = EngineHost.Prefab("AudioManager", typeof(AudioSource)).AddComponent<AudioManager>();
            audio.clickSound = new AudioClip("click");
            audio.soundOnSprite = new Sprite("sound_on");
            audio.soundOffSprite = new Sprite("sound_off");
            var cross = EngineHost.Prefab("CrossPlatform");
            cross.AddComponent<CrossPlatform>();
            Make("ScreenADLoaddingDialog", cross.transform, typeof(RectTransform));
            var localization = EngineHost.Prefab("LeanLocalization").AddComponent<LeanLocalization>();
            localization.Phrases["Share_Msg"] = "Steer the snake down the tube with me!";
            localization.Phrases["Share_Msg_for_over"] = "I scored {0} in the tube. Can you beat it?";
            localization.Phrases["Network_Error"] = "No network connection.";
            localization.Phrases["OK"] = "OK";
            // Runs anew in each scene that calls it, giving that scene its own InitGlobalObject
            // pointing at the shared prefabs; StartScene does not call it.
            Action globals = () =>
            {
                var init = Make("InitGlobalObject").AddComponent<InitGlobalObject>();
                init.audioManagerPrefab = audio.gameObject;
                init.crossPlatformPrefab = cross;
                init.leanLocalizationPrefab = localization.gameObject;
            };
            EngineHost.AddResource("RequesRatePanel", RatePanel());
            // Built once here, so both mode scenes get the very same prefab objects and materials.
            var pieces = new Pieces();

            EngineHost.AddScene("LoadingScene", () =>
            {
                globals();
                var canvas = Make("Canvas", null, typeof(RectTransform)).transform;
                var loading = canvas.gameObject.AddComponent<GameLoading>();
                loading.TitleGame = Make("TitleGame", canvas, typeof(RectTransform));
                loading.slider = Make("Slider", canvas, typeof(RectTransform)).AddComponent<Slider>();
                // The loading bar runs on a 0 to 100 scale, which Player.Screen prints as
                // value/100.
                loading.slider.maxValue = 100;
                Make("TakeScreenShot").AddComponent<TakeScreenShot>();
            });
            EngineHost.AddScene("StartScene", StartScene);
            EngineHost.AddScene(GameConstans.SPIRAL_MODE, () => { globals(); ModeScene(true, pieces); });
            EngineHost.AddScene(GameConstans.VORTEX_MODE, () => { globals(); ModeScene(false, pieces); });
        });
    }

    /// <summary>
    /// Components go straight to the GameObject constructor; SetParent with false keeps the local
    /// transform as made, and with no parent the object stays at the scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static Button Button(string name, Transform parent, Component target, string method)
    {
        var button = Make(name, parent, typeof(RectTransform), typeof(Image)).AddComponent<Button>();
        // The listener is stored by target and method name, as a handler wired in the editor would
        // be, so invoking onClick calls that method on target.
        button.onClick.AddPersistentListener(target, method);
        return button;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        var label = Make(name, parent, typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static GameObject RatePanel()
    {
        var root = EngineHost.Prefab("RequesRatePanel", typeof(RectTransform));
        var panel = root.AddComponent<RequestRatePanel>();
        panel.requestLikePanel = Make("LikePanel", root.transform, typeof(RectTransform));
        Text("LikeText", panel.requestLikePanel.transform, "Do you like this game?");
        Button("CloseButton", panel.requestLikePanel.transform, panel, "dontLike");
        Button("LikeButton", panel.requestLikePanel.transform, panel, "like");
        panel.requestRatePanel = Make("RatePanel", root.transform, typeof(RectTransform));
        Text("RateText", panel.requestRatePanel.transform, "Would you rate it?");
        Button("RateNowButton", panel.requestRatePanel.transform, panel, "rate");
        Button("NoThanksButton", panel.requestRatePanel.transform, panel, "noThanks");
        // Only the like panel starts active, so at first only CloseButton and LikeButton count as
        // on screen.
        panel.requestRatePanel.SetActive(false);
        return root;
    }

    static void StartScene()
    {
        var canvas = Make("Canvas", null, typeof(RectTransform)).transform;
        var ui = canvas.gameObject.AddComponent<StartSceneUI>();
        Button("PlayButton", canvas, ui, "startGame");
        Button("ModeButton", canvas, ui, "switchGameMode");
        Button("MenuButton", canvas, ui, "toggleButtonBar");
        // While ButtonBar's y scale is 0 the six bar buttons below drop out of Player.Buttons,
        // though they stay active.
        ui.buttonBarTransform = (RectTransform)Make("ButtonBar", canvas, typeof(RectTransform)).transform;
        // The sound button is the only bar button also stored on StartSceneUI.
        ui.soundButton = Button("SoundButton", ui.buttonBarTransform, ui, "setSound");
        Button("RateButton", ui.buttonBarTransform, ui, "RateGame");
        Button("LeaderboardButton", ui.buttonBarTransform, ui, "showLeaderborad");
        Button("ShareButton", ui.buttonBarTransform, ui, "shareGame");
        Button("RemoveAdsButton", ui.buttonBarTransform, ui, "removeAD");
        Button("RestoreButton", ui.buttonBarTransform, ui, "restore");
        Make("RequestRateLogic").AddComponent<RequestRateLogic>().canvas = canvas;
    }

    /// <summary>Prefabs of play: the snake ball, ring elements, tube segments and the effect.</summary>
    class Pieces
    {
        public GameObject SnakeBall, Ball, SpeedUp, Effect, SpiralTube;
        public GameObject[] Blocks, VortexTubes;
        /// <summary>
        /// Field initializers run before the constructor: Materials("skin", 6) gives skin0 to
        /// skin5, and the tube and background sets hold four each.
        /// </summary>
        public Material[] Skins = Materials("skin", 6), TubeSkins = Materials("tube", 4), Backgrounds = Materials("background", 4);

        public Pieces()
        {
            // The root sits on the tube axis while its collider is moved to the wall at y -4,
            // where the ball child is drawn; the collider starts disabled and the count text and
            // fire children start inactive.
            SnakeBall = EngineHost.Prefab("SnakeBall", typeof(Rigidbody));
            var collider = SnakeBall.AddComponent<SphereCollider>();
            collider.center = new Vector3(0, -WallRadius, 0);
            collider.enabled = false;
            OnWall(Make("ball", SnakeBall.transform, typeof(MeshRenderer)));
            OnWall(Make("CountText", SnakeBall.transform, typeof(TextMeshPro))).SetActive(false);
            OnWall(Make("fire", SnakeBall.transform)).SetActive(false);
            Ball = Element("Ball", "ball", Tags.Ball, 0.6f);
            // The three block prefabs share one layout and differ only in name; blocks get a wider
            // trigger radius, 1.2, than balls, 0.6.
            Blocks = new[] { Element("Block1", "block", Tags.Block, 1.2f), Element("Block2", "block", Tags.Block, 1.2f), Element("Block3", "block", Tags.Block, 1.2f) };
            // SpeedUp keeps its tag and trigger collider on the root, offset to the wall, unlike
            // Element prefabs, which carry them on a child.
            SpeedUp = EngineHost.Prefab("SpeedUp");
            SpeedUp.tag = Tags.SpeedUp;
            var pickup = SpeedUp.AddComponent<SphereCollider>();
            pickup.center = new Vector3(0, -WallRadius, 0);
            pickup.radius = 0.6f;
            pickup.isTrigger = true;
            Effect = EngineHost.Prefab("ExplodeEffect");
            VortexTubes = new[] { Tube("Tube1"), Tube("Tube2"), Tube("Tube3") };
            SpiralTube = Tube("Tube");
        }

        static Material[] Materials(string name, int count)
        {
            var materials = new Material[count];
            for (int i = 0; i < count; i++) materials[i] = new Material(name + i);
            return materials;
        }

        /// <summary>
        /// With the root on the axis and the child at y -4, turning the root about z carries the
        /// child round the tube wall, so the root's z angle is its place on the ring.
        /// </summary>
        static GameObject OnWall(GameObject go)
        {
            go.transform.localPosition = new Vector3(0, -WallRadius, 0);
            return go;
        }

        /// <summary>A ring element: its collider child, tagged, holds the number text.</summary>
        static GameObject Element(string name, string child, string tag, float radius)
        {
            var root = EngineHost.Prefab(name);
            var body = OnWall(Make(child, root.transform, typeof(MeshRenderer)));
            // Tag, trigger collider and CountText all sit on the child, so whatever touches the
            // element meets the child that holds its number.
            body.tag = tag;
            var collider = body.AddComponent<SphereCollider>();
            collider.radius = radius;
            collider.isTrigger = true;
            Make("CountText", body.transform, typeof(TextMeshPro));
            return root;
        }

        static GameObject Tube(string name)
        {
            var tube = EngineHost.Prefab(name, typeof(MeshRenderer));
            tube.transform.eulerAngles = new Vector3(90, 0, 0);
            return tube;
        }
    }

    static void ModeScene(bool spiral, Pieces pieces)
    {
        var logicObject = Make("GameLogic");
        // dynamic lets the same assignments serve GameLogicSpiral and GameLogic; each member is
        // bound at run time, so a member missing on either class throws only when that mode's
        // scene is built. The cast to Component gives the conditional a common type.
        dynamic logic = spiral ? logicObject.AddComponent<GameLogicSpiral>() : (Component)logicObject.AddComponent<GameLogic>();
        logic.SnakeHeadPrefabs = pieces.SnakeBall;
        logic.ExplodeEffect = pieces.Effect;
        logic.SnakeMaterials = pieces.Skins;
        logic.addCoinSound = new AudioClip("coin");
        logic.addScoreSound = new AudioClip("score");
        logic.gameOverSound = new AudioClip("game_over");

        // Player.Screen finds this object by the name Rings.
        var rings = Make("Rings");
        dynamic maker = spiral ? rings.AddComponent<CreateBlockandBallSpiral>() : (Component)rings.AddComponent<CreateBlockandBall>();
        maker.BlockPrefabs = pieces.Blocks;
        maker.BallPrefabs = pieces.Ball;
        maker.SpeedupPrefabs = pieces.SpeedUp;
        maker.BallMaterials = pieces.Skins;

        var tube = Make("Tube");
        // Spiral play uses one tube prefab plus tube materials; vortex play uses three tube
        // prefabs.
        if (spiral)
        {
            var cylinder = tube.AddComponent<CreateCylinderSpiral>();
            cylinder.CylinderPrefabs = pieces.SpiralTube;
            cylinder.CylinderMaterials = pieces.TubeSkins;
        }
        else
        {
            tube.AddComponent<CreateCylinder>().CylinderPrefabs = pieces.VortexTubes;
        }

        var camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        if (spiral)
        {
            var follow = camera.AddComponent<CameraFollowSpiral>();
            // Only spiral mode gets a background quad 60 units ahead of the camera as its child, a
            // directional light and the background materials.
            Make("Quad", camera.transform, typeof(MeshRenderer)).transform.localPosition = new Vector3(0, 0, 60);
            follow.DirectionalLight = Make("Directional Light").transform;
            follow.BgMaterials = pieces.Backgrounds;
        }
        else
        {
            camera.AddComponent<CameraFollow>();
        }

        var canvas = Make("Canvas", null, typeof(RectTransform)).transform;
        logic.mainCanvas = canvas;
        logic.gameStartPanel = Make("StartPanel", canvas, typeof(RectTransform));
        Text("HintText", logic.gameStartPanel.transform, "Drag to start");
        logic.scoreText = Text("ScoreText", canvas, "0");
        // The in-play score starts hidden, leaving the start hint as the only text at first.
        logic.scoreText.gameObject.SetActive(false);
        var over = Make("GameOverPanel", canvas, typeof(RectTransform));
        logic.gameOverPanel = over;
        logic.gameOverScoreText = Text("GameOverScoreText", over.transform, "0");
        logic.bestScoreText = Text("BestScoreText", over.transform, "0");
        // logic is dynamic, so this call binds at run time; the continue button also parents the
        // countdown text.
        var continueButton = Button("ContinueButton", over.transform, logic, "WatchVideoContinueGame");
        logic.continueBtnBg = continueButton.transform;
        logic.timeCountDownText = Text("TimeCountDownText", continueButton.transform, "5");
        Button("HomeButton", over.transform, logic, "BackToStartScene");
        Button("RateButton", over.transform, logic, "RateGame");
        Button("LeaderboardButton", over.transform, logic, "showLeaderborad");
        Button("ShareButton", over.transform, logic, "shareGame");
        // The game-over panel starts inactive, keeping its five buttons out of Player.Buttons
        // until something activates it.
        over.SetActive(false);
    }
}
