/*
 * Runs one round of the snake game. A chain of balls moves forward along z, and the player steers
 * it by dragging, which turns the head about z. The head's trigger contacts, reported by
 * SnakeHeadBehaviour, add balls, spend them on blocks or start a speed boost. mSnakeBalls holds
 * the chain with the head at index 0; FixedUpdate drives the head's Rigidbody and pulls each later
 * ball after the one in front. TheGame.Instance.CurrentState steers the flow: a gesture starts
 * play, losing the last ball moves to Pause and the game-over panel, and that panel either offers
 * a countdown to continue after a rewarded ad or goes straight to GameOver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lean.Touch;
using TMPro;
using DG.Tweening;

public class GameLogic : MonoBehaviour {

    [Header("蛇头")]
    public GameObject SnakeHeadPrefabs;
    public GameObject ExplodeEffect;

    [Header("每秒向前移动大小")]
    public float moveSpeed = 15;

    [Header("分数")]
    public TextMeshProUGUI scoreText;

    public TextMeshProUGUI gameOverScoreText;
    public TextMeshProUGUI bestScoreText;

    public TextMeshProUGUI timeCountDownText;

    public GameObject gameOverPanel;
    public GameObject gameStartPanel;

    public Transform continueBtnBg;
    public Transform mainCanvas;

    public AudioClip addCoinSound;
    public AudioClip addScoreSound;
    public AudioClip gameOverSound;

    [Header("蛇的颜色列表")]
    public Material[] SnakeMaterials;

    private GameObject mSnakehead;
    private float rotateSpeedZ;
    private Rigidbody body;
    private int currentScore;
    /// <summary>
    /// This is the forward speed written to the head's Rigidbody each physics step. It stays 0
    /// until StartGame sets it.
    /// </summary>
    private float mSpeed;
    private List<GameObject> mSnakeBalls;
    private List<GameObject> mEffects;
    private SnakeHeadBehaviour mSnakeHeadBehaviour;
    /// <summary>
    /// These four fields are a snapshot taken on the first contact with a block. ContinueGame
    /// rebuilds the chain from it.
    /// </summary>
    private GameObject mContactBlock;
    private int mContactBallCount;
    private float mContactPosZ;
    private float mContactAngleZ;

    private Transform mFire;
    /// <summary>
    /// Seconds left on the continue offer.
    /// </summary>
    private int mLeftTime = 5;

    private bool isSpeedUping = false;
    private float startPosZ;
    /// <summary>
    /// How far along z a boost lasts, measured from startPosZ.
    /// </summary>
    private const float SpeedUpDistance = 242;
    /// <summary>
    /// The speed from before a boost, which StopSpeedup restores.
    /// </summary>
    private float tempSpeed;

    void Awake()
    {
        // The integer Random.Range excludes its upper bound, so this gives 0 to 2. CreateCylinder
        // uses it as an index.
        TheGame.Instance.CurrentVortexSkins = Random.Range(0,3);
        int length = SnakeMaterials.Length;
        TheGame.Instance.CurrentBallSkins_1 = Random.Range(0,length);
        // Adding an offset of 1 to length-1 and wrapping makes the second skin differ from the
        // first when length is at least 2. For example, with length 5, a first skin of 3 and an
        // offset of 4, the result is 7 % 5 = 2.
        TheGame.Instance.CurrentBallSkins_2 = (TheGame.Instance.CurrentBallSkins_1 + Random.Range(1, length)) % length;
        mSnakeBalls = new List<GameObject>();
        mEffects = new List<GameObject>();
        // A drag across the whole screen width turns the head one full turn. On a 1080-pixel-wide
        // screen, that is about 0.33 degrees per pixel.
        rotateSpeedZ = 360f / Screen.width;
        currentScore = 0;
        isSpeedUping = false;
        TheGame.Instance.CurrentBalls = 4;

        if (TheGame.Instance.CurrentVortexSkins != 0)
        {
            scoreText.color = new Color(0.07843137f, 0.07843137f, 0.07843137f);
        }
    }
    // Use this for initialization
    void Start () {        

        // The head exists before play starts; StartGame adds the tail.
        SetSnakeHead(CreateSnakeBall(0,0));
        // No round has run yet in this Start, so GameOver here is a state set before this scene
        // started.
        if (TheGame.Instance.CurrentState == GameState.GameOver)
        {
            RequestRateLogic.showRateDialog(mainCanvas);
            ADManager.ShowScreenAD();
        }
    }

    public void StartGame()
    {        
        ADManager.HideBannerAd();
        mSpeed = moveSpeed;
        gameStartPanel.SetActive(false);
        TheGame.Instance.CurrentState = GameState.Playing;
        scoreText.gameObject.SetActive(true);
        scoreText.SetText(string.Empty + currentScore);
        setCurrentBalls(TheGame.Instance.CurrentBalls);
        // All the added balls start stacked on the last ball, and FixedUpdate spreads them out.
        AddSnakeBallToLast(TheGame.Instance.CurrentBalls);
    }

    /// <summary>
    /// Turns a ball into the head. It caches the Rigidbody for FixedUpdate, adds the
    /// SnakeHeadBehaviour that reports contacts, and enables the collider. This must run before
    /// setCurrentBalls, which uses mSnakeHeadBehaviour.
    /// </summary>
    void SetSnakeHead(GameObject snakehead)
    {
        body = snakehead.transform.GetComponent<Rigidbody>();
        mSnakeHeadBehaviour = snakehead.AddComponent<SnakeHeadBehaviour>();
        SphereCollider collider = snakehead.GetComponent<SphereCollider>();
        collider.enabled = true;
        snakehead.tag = Tags.SnakeHead;               
        mSnakehead = snakehead;
    }

    GameObject CreateSnakeBall(float posZ, float rotationZ)
    {        
        GameObject snakeball = Instantiate(SnakeHeadPrefabs, new Vector3(0, 0, posZ), Quaternion.identity);
        snakeball.transform.eulerAngles = new Vector3(0, 0, rotationZ);
        snakeball.tag = Tags.SnakeBall;
        mSnakeBalls.Add(snakeball);
        SetSnakeMaterial(snakeball);
        return snakeball;
    }

    void SetSnakeMaterial(GameObject snakeball)
    {
        Transform ball = snakeball.transform.Find("ball");
        MeshRenderer ren = ball.GetComponent<MeshRenderer>();
        // Two materials are assigned in order to the "ball" child's renderer slots.
        Material[] mats = new Material[] { SnakeMaterials[TheGame.Instance.CurrentBallSkins_1], SnakeMaterials[TheGame.Instance.CurrentBallSkins_2] };
        ren.materials = mats;
    }    

    void AddExplodeEffect(float posZ, float rotationZ)
    {
        GameObject effect = Instantiate(ExplodeEffect,new Vector3(0,0,posZ),Quaternion.identity);
        effect.transform.eulerAngles = new Vector3(0,0,rotationZ);
        mEffects.Add(effect);
    }    
            
    void FixedUpdate()
    {
        if (TheGame.Instance.CurrentState == GameState.Playing && mSnakehead != null && body != null)
        {
            if (isSpeedUping)
            {
                if (mSnakehead.transform.position.z - startPosZ >= SpeedUpDistance)
                {
                    StopSpeedup();
                }
            }
            body.velocity = new Vector3(0,0,mSpeed);
            // Zeroing x and y every step keeps the head on the z axis. Steering therefore changes
            // only its angle about z.
            mSnakehead.transform.position = new Vector3(0,0,mSnakehead.transform.position.z);
            // This object, which CreateCylinder tracks, only ever follows the head forward.
            if (mSnakehead.transform.position.z > transform.position.z)
            {
                transform.position = mSnakehead.transform.position;
            }
            int ballCount = mSnakeBalls.Count;            
            for (int i = 1; i < ballCount; i++)
            {
                GameObject front = mSnakeBalls[i - 1];
                GameObject behind = mSnakeBalls[i];
                float posZ = front.transform.position.z;
                float posZ2 = behind.transform.position.z;
               
                // Each ball is kept at most 2 units behind the one in front, and the first
                // follower at most 1 unit. For example, with the front at 10 and the follower at
                // 6, addZ is 2 and the follower moves to 8; for i == 1 it moves to 9. Balls are
                // only moved forward here.
                float addZ = posZ - posZ2-2;
                if (i == 1) addZ += 1;
                if (addZ > 0)
                {
                    behind.transform.position = new Vector3(0, 0, posZ2 + addZ);
                }
                
                 
                float angleZ = front.transform.eulerAngles.z;
                float angleZ2 = behind.transform.eulerAngles.z;
                float addRotateZ = angleZ - angleZ2;
                if (Mathf.Abs(addRotateZ) > 0)
                {
                    Vector3 eulerAngles = new Vector3(0, 0, behind.transform.eulerAngles.z + addRotateZ);
                    Quaternion destQuaternion = Quaternion.Euler(eulerAngles);
                    // Each follower turns halfway toward its leader's angle every step, so a turn
                    // travels down the chain with a lag. Slerp takes the short way even when the
                    // Euler difference crosses 0/360.
                    behind.transform.rotation = Quaternion.Slerp(behind.transform.rotation, destQuaternion, 0.5f);
                }                
            }

            GameObject effect = null;
            for (int i = 0; i <mEffects.Count; i++)
            {
                effect = mEffects[i];
                if (effect != null)
                {
                    // Effects more than 6 units behind the head are removed.
                    if ((effect.transform.position.z - mSnakehead.transform.position.z) < -6)
                    {
                        Destroy(effect);
                        mEffects.Remove(effect);
                    }
                }
            }
        }
    }

    void OnEnable()
    {
        LeanTouch.OnGesture += OnGesture;
        LeanTouch.OnFingerTap += OnTap;
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.AddListener(OnVideoWatched);
        CrossPlatform.Instance.OnWaittingTaskFinishedEvent.AddListener(OnWaitingTaskFinished);
    }

    void OnDisable()
    {
        LeanTouch.OnGesture -= OnGesture;
        LeanTouch.OnFingerTap -= OnTap;
        CrossPlatform.Instance.OnRewardVideoCompleteEvent.RemoveListener(OnVideoWatched);
        CrossPlatform.Instance.OnWaittingTaskFinishedEvent.RemoveListener(OnWaitingTaskFinished);

    }

    void OnGesture(List<LeanFinger> finger)
    {
        if (!LeanTouch.GuiInUse && mSnakehead != null && !isSpeedUping)
        {
            if (TheGame.Instance.CurrentState == GameState.Playing)
            {                
                // The first finger's horizontal screen movement turns the head. This is blocked
                // during a boost.
                Vector3 newVector = new Vector3(0, 0, mSnakehead.transform.eulerAngles.z + rotateSpeedZ * finger[0].ScreenDelta.x);
                mSnakehead.transform.eulerAngles = newVector;                
            }
            else if (TheGame.Instance.CurrentState !=GameState.Pause && TheGame.Instance.CurrentState != GameState.WaitForContinue)
            {
                // In any state other than Playing, Pause or WaitForContinue, a gesture starts the
                // round.
                System.GC.Collect();
                AudioManager.Instance.PlayClickSound();
                StartGame();
            }
        }
    }

    void OnTap(LeanFinger finger)
    {
        if (!LeanTouch.GuiInUse)
        {
            // A tap reloads the scene from GameOver, and also from Pause while the continue
            // countdown is still running.
            if (TheGame.Instance.CurrentState == GameState.Pause || TheGame.Instance.CurrentState == GameState.GameOver)
            {
                RestartGame();
            }
        }
    }

    public void HandleCollectBall(GameObject ball)
    {
        // The amount collected is the number shown on the pickup's CountText. The pickup's parent
        // object is destroyed, so the trigger must be a child of the pickup's root.
        Transform trans = ball.transform.Find("CountText");
        TextMeshPro text = trans.GetComponent<TextMeshPro>();        
        string scoreString = text.text;
        int score = MyUtils.GetInt(scoreString);
        setCurrentBalls(TheGame.Instance.CurrentBalls + score);
        AddSnakeBallToLast(score);
        Destroy(ball.transform.parent.gameObject);
        AudioManager.Instance.PlaySound(addCoinSound);
    }

    /// <summary>
    /// Each block contact costs one ball and takes one off the block's shown number, read from the
    /// "block/CountText" path under the parent. For example, a block showing 3 hit with 2 balls
    /// leaves 1 ball and shows 2. The head is then destroyed, the next ball becomes the head, and 1
    /// point is scored. Hitting any block with 0 balls drives the count to -1, which ends the game.
    /// </summary>
    public void HandleCollisionBlock(GameObject block)
    {        
        // The else branch is taken only when the count is already negative on entry.
        if (TheGame.Instance.CurrentBalls >= 0)
        {
            #region take off ball
            Transform parent = block.transform.parent;
            Transform trans = parent.transform.Find("block/CountText");
            TextMeshPro text = trans.GetComponent<TextMeshPro>();
            string countString = text.text;
            int count = MyUtils.GetInt(countString)-1;
            // The snapshot is taken only on the first contact with a given block. A continue
            // therefore restarts at that point with the ball count from before this block.
            if (mContactBlock != parent.gameObject)
            {
                mContactBlock = parent.gameObject;
                mContactBallCount = TheGame.Instance.CurrentBalls;
                mContactPosZ = mSnakehead.transform.position.z;
                mContactAngleZ = mSnakehead.transform.eulerAngles.z;
            }
            if (isSpeedUping)
            {
                // During a boost, the whole block is destroyed and its full shown number is
                // scored, with no ball lost.
                AddScore(count + 1);
                Destroy(parent.gameObject);
                return;
            }
            TheGame.Instance.CurrentBalls = TheGame.Instance.CurrentBalls-1;
            if (TheGame.Instance.CurrentBalls < 0)
            {
                Destroy(mSnakehead);
                HandGameOver();
            }
            else
            {
                if (count > 0)
                {
                    text.text = count + string.Empty;
                }
                else
                {                    
                    Destroy(parent.gameObject);
                }

                // The head's angle is carried over to the next ball so steering is not reset. This
                // relies on the list holding a ball for each counted ball besides the head.
                float rotateZ = mSnakehead.transform.eulerAngles.z;
                mSnakeBalls.Remove(mSnakehead);
                Destroy(mSnakehead);
                mSnakehead = null;

                SetSnakeHead(mSnakeBalls[0]);
                mSnakehead.transform.eulerAngles = new Vector3(0,0,rotateZ);
                setCurrentBalls(TheGame.Instance.CurrentBalls);
                AddScore(1);
            }
            #endregion
        }
        else
        {
            Destroy(mSnakehead);
            Destroy(block);
            HandGameOver();
        }
    }

    void AddSnakeBallToLast(int addcount)
    {        
        GameObject lastGO = null;
        // Each new ball copies the current last ball's z and angle.
        for (int i = 0; i < addcount; i++)
        {
            lastGO = mSnakeBalls[mSnakeBalls.Count-1];            
            CreateSnakeBall(lastGO.transform.position.z, lastGO.transform.eulerAngles.z);
        }        
    }

    /// <summary>
    /// Keeps the count in TheGame and the head's label in step.
    /// </summary>
    void setCurrentBalls(int count)
    {
        TheGame.Instance.CurrentBalls = count;
        mSnakeHeadBehaviour.setBallCount(count);
    }

    /// <summary>
    /// Score counts only during Playing. Scores above 1 spawn five effects instead of one.
    /// </summary>
    public void AddScore(int score)
    {
        if (TheGame.Instance.CurrentState == GameState.Playing)
        {            
            AudioManager.Instance.PlaySound(addScoreSound);
            int effectCount = 1;
            if (score > 1)
            {
                effectCount = 5;
            }
            for (; effectCount > 0; effectCount--)
            {
                AddExplodeEffect(mSnakehead.transform.position.z+1, mSnakehead.transform.eulerAngles.z);
            }            
            currentScore += score;
            scoreText.SetText(string.Empty+currentScore);
            if (!isSpeedUping)
            {
                // Outside a boost, the speed is moveSpeed plus 20 times min(score/1000, 1). With
                // the default of 15, that gives 25 at 500 points and a cap of 35 from 1000 on.
                float addSpeed = currentScore / 1000f;
                addSpeed = addSpeed > 1 ? 1 : addSpeed;
                mSpeed = moveSpeed + 20 * addSpeed;
            }            
        }
    }


    /// <summary>
    /// This acts only while Playing. Switching to Pause makes repeat calls and later contacts do
    /// nothing.
    /// </summary>
    public void HandGameOver()
    {
        if (TheGame.Instance.CurrentState == GameState.Playing)
        {
            AudioManager.Instance.PlaySound(gameOverSound);
            TheGame.Instance.CurrentState = GameState.Pause;
            ShowGameOverPanel();
        }        
    }

    void ShowContinuePanel()
    {
        continueBtnBg.gameObject.SetActive(true);
        timeCountDownText.gameObject.SetActive(true);
        // Loops indefinitely, pulsing the button's scale from 1 to 1.1 and back each second.
        Sequence se = DOTween.Sequence().SetLoops(-1);
        se.Append(continueBtnBg.DOScale(1.1f, 0.5f).SetEase(Ease.Linear));
        se.Append(continueBtnBg.DOScale(1f, 0.5f).SetEase(Ease.Linear));
        // From 5, the countdown shows 4, 3, 2, 1, and the fifth tick ends the offer.
        InvokeRepeating("CountDown",1,1);
    }

    void CountDown()
    {       
        mLeftTime--;
        if (mLeftTime > 0)
        {
            timeCountDownText.SetText(string.Empty + mLeftTime);
        }
        else
        {
            CancelCountDown();            
        }
    }

    /// <summary>
    /// Ends the continue offer and moves to GameOver. RestartGame calls this first so no CountDown
    /// tick runs during the reload.
    /// </summary>
    void CancelCountDown()
    {
        CancelInvoke("CountDown");
        timeCountDownText.gameObject.SetActive(false);
        continueBtnBg.gameObject.SetActive(false);
        TheGame.Instance.CurrentState = GameState.GameOver;
    }

    /// <summary>
    /// Rebuilds the chain at the snapshot position and angle with the snapshot ball count. It then
    /// waits in WaitForContinue until watchVideoContinueFailed sets Playing.
    /// </summary>
    void ContinueGame()
    {
        if (TheGame.Instance.CurrentState != GameState.Playing)
        {
            continueBtnBg.gameObject.SetActive(false);
            gameOverPanel.SetActive(false);
            scoreText.gameObject.SetActive(true);
            // A Unity object tests false once it is destroyed, for example a block that was
            // already cleared at zero.
            if (mContactBlock)
            {
                Destroy(mContactBlock);
            }     
            mSnakeBalls.Clear();
            TheGame.Instance.CurrentBalls = mContactBallCount;
            SetSnakeHead(CreateSnakeBall(mContactPosZ, mContactAngleZ));
            setCurrentBalls(TheGame.Instance.CurrentBalls);
            AddSnakeBallToLast(TheGame.Instance.CurrentBalls);
            TheGame.Instance.CurrentState = GameState.WaitForContinue;
        }
    }
    void ShowGameOverPanel()
    {
        scoreText.gameObject.SetActive(false);
        gameOverPanel.SetActive(true);
        if (ADManager.HasRewardAD())
        {
            mLeftTime = 5;
            timeCountDownText.SetText(string.Empty + mLeftTime);
            ShowContinuePanel();
        }
        else
        {
            continueBtnBg.gameObject.SetActive(false);
            TheGame.Instance.CurrentState = GameState.GameOver;
        }
        gameOverScoreText.SetText(string.Empty + currentScore);
        // The best score is read before it is saved, so the panel shows the previous best. A new
        // record is saved and posted.
        int bestScore = GamePlayerPrefs.GetInt(GameConstans.KEY_BEST_SCORE);
        bestScoreText.SetText(string.Empty + bestScore);
        if (currentScore > bestScore)
        {
            GamePlayerPrefs.SetInt(GameConstans.KEY_BEST_SCORE, currentScore);
            CrossPlatform.Instance.PostScore(currentScore, PlatformConstants.leaderboard_id);
        }
        ADManager.showBannerAD( true);
    }


    public void BackToStartScene()
    {
        AudioManager.Instance.PlayClickSound();
        // Clearing DOTween before the reload stops looping tweens such as the button pulse. This
        // method reloads by scene name, while RestartGame reloads the same active scene by build
        // index.
        DOTween.Clear();
        System.GC.Collect();
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void RestartGame()
    {
        CancelCountDown();
        AudioManager.Instance.PlayClickSound();
        DOTween.Clear();
        System.GC.Collect();
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }


    public void RateGame()
    {
        AudioManager.Instance.PlayClickSound();
        CrossPlatform.Instance.RateGame(PlatformConstants.app_id);
    }

    public void showLeaderborad()
    {
        AudioManager.Instance.PlayClickSound();
        CrossPlatform.Instance.ShowLeaderboard(PlatformConstants.leaderboard_id);
    }

    public void shareGame()
    {
        AudioManager.Instance.PlayClickSound();
        string text = Lean.Localization.LeanLocalization.GetTranslationText("Share_Msg_for_over");
        CrossPlatform.Instance.ShareGame(string.Format(text, currentScore), PlatformConstants.share_url, PlatformConstants.share_thumbimg);
    }

    public void WatchVideoContinueGame()
    {
        AudioManager.Instance.PlayClickSound();
        ADManager.ShowRewardAD();
        // Stops the countdown so the offer does not expire while the ad plays.
        CancelInvoke("CountDown");
    }

    void OnVideoWatched()
    {
        // This continues only if the offer is still showing, meaning the countdown has not run
        // out.
        if (continueBtnBg.gameObject.activeSelf)
        {
            Invoke("ContinueGame", 0.1f);
        }        
    }

    public void OnWaitingTaskFinished()
    {
        StartCoroutine(watchVideoContinueFailed());
    }

    IEnumerator watchVideoContinueFailed()
    {
        yield return new WaitForSeconds(0.5f);
        // If the state is still Pause after the wait, no continue happened and the offer is
        // withdrawn. WaitForContinue means ContinueGame ran, so play resumes.
        if (TheGame.Instance.CurrentState == GameState.Pause)
        {
            continueBtnBg.gameObject.SetActive(false);
            TheGame.Instance.CurrentState = GameState.GameOver;
        }else if (TheGame.Instance.CurrentState == GameState.WaitForContinue)
        {
            TheGame.Instance.CurrentState = GameState.Playing;
        }
    }

    /// <summary>
    /// A new boost is ignored while one is running. At speed 72, the 242-unit boost lasts about 3.4
    /// seconds before FixedUpdate ends it.
    /// </summary>
    public void HandleSpeedUp(GameObject speedup)
    {
        if (!isSpeedUping)
        {
            Destroy(speedup);
            AudioManager.Instance.PlaySound(addCoinSound);
            mFire = mSnakehead.gameObject.transform.Find("fire");
            mFire.gameObject.SetActive(true);
            tempSpeed = mSpeed;
            isSpeedUping = true;
            startPosZ = mSnakehead.transform.position.z;
            mSpeed = 72;
        }
    }

    /// <summary>
    /// This restores the speed saved when the boost started. Points scored during the boost only
    /// change the speed on the next AddScore.
    /// </summary>
    void StopSpeedup()
    {
        isSpeedUping = false;
        mSpeed = tempSpeed;
        mFire.gameObject.SetActive(false);
    }
}
