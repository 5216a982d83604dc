/*
 * Runs one spiral-mode round: the head ball is pushed along +z through its Rigidbody, a chain of
 * follower balls trails it, and horizontal drags roll the head about the z axis. A
 * SpiralSnakeHeadBehaviour added to the current head reports contacts to HandleCollectBall,
 * HandleCollisionBlock and HandleSpeedUp, which grow the chain, spend balls on blocks, score and
 * boost. Round state, ball count and skins sit in the TheGame singleton, which outlives the scene
 * reloads used to restart. A lost round enters Pause with an optional reward-video countdown; a
 * watched video rebuilds the snake through WaitForContinue, otherwise the round ends in GameOver.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class GameLogicSpiral : MonoBehaviour {
	[Header("蛇头")]
	public GameObject SnakeHeadPrefabs;
	public GameObject ExplodeEffect;
	[Header("分数")]
	public TMPro.TextMeshProUGUI scoreText;
	public TMPro.TextMeshProUGUI gameOverScoreText;
	public TMPro.TextMeshProUGUI bestScoreText;
	public TMPro.TextMeshProUGUI timeCountDownText;

	public GameObject gameOverPanel;
	public GameObject gameStartPanel;
	public Transform continueBtnBg;

	public Transform mainCanvas;

	public AudioClip addCoinSound;
	public AudioClip addScoreSound;
	public AudioClip gameOverSound;

	[Header("蛇的颜色列表")]
	public Material[] SnakeMaterials;

	[Header("每秒向前移动大小")]
	public float moveSpeed = 15f;

	/// <summary>
	/// Seconds left on the continue offer; ShowGameOverPanel resets it to 5 and CountDown lowers it
	/// once per second.
	/// </summary>
	private int mLeftTime = 5;

	private GameObject mSnakehead;
	/// <summary>
	/// Degrees of roll per pixel of horizontal drag, set in Awake so that a drag across the full
	/// screen width turns the head 360 degrees; on a 1080 px wide screen a 54 px drag turns 18
	/// degrees.
	/// </summary>
	private float rotateSpeedZ;
	private Rigidbody body;
	private int currentScore;

	//当前移动速度,前进的速度
	private float mSpeed;
	//蛇身球列表
	private List<GameObject> mSnakeBalls;
	//特效列表
	private List<GameObject> mEffects;
	/// <summary>
	/// Behaviour on the current head; a new one is added each time a follower is promoted, and its
	/// setBallCount keeps the head's label equal to the shared ball count.
	/// </summary>
	private SpiralSnakeHeadBehaviour mSnakeHeadBehaviour;

	//与墙碰撞的Block
	private GameObject mContactBlock;
	//与墙碰撞时的小球数
	private int mContactBallCount;
	//与墙碰撞时的Z坐标
	private float mContactPosZ;
	//与墙碰撞的Block角度
	private float mContactAngleZ;

	//加速火焰特效
	private Transform mFire;
	//是否正在加速移动
	private bool isSpeedUping;
	//加速前的速度
	private float tempSpeed;
	//加速时的起始z坐标位置
	private float startPosZ;
	//加速的距离
	private const float SpeedUpDistance = 242f;

	private void Awake ()
	{
		// This scene only runs in Spiral mode; Vortex mode loads the other scene, though the rest of
		// Awake still runs this frame.
		if (GamePlayerPrefs.GetInt (GameConstans.KEY_CURRENT_MODE) == (int)GameMode.Vortex_Mode) {
			SceneManager.LoadScene (GameConstans.VORTEX_MODE);
		}
		TheGame.Instance.CurrentSkins = Random.Range (0, 4);
		int length = SnakeMaterials.Length;
		TheGame.Instance.CurrentBallSkins_1 = Random.Range(0, length);
		// Adding 1..length-1 before the modulo keeps the second skin different from the first;
		// with 6 materials and first 4, an offset of 3 gives (4+3)%6 = 1. With one material
		// Random.Range(1,1) returns 1 and both indices are 0.
		TheGame.Instance.CurrentBallSkins_2 = (TheGame.Instance.CurrentBallSkins_1 + Random.Range(1, length)) % length;
		mSnakeBalls = new List<GameObject> ();
		mEffects = new List<GameObject> ();
		rotateSpeedZ = 360f / Screen.width;
		currentScore = 0;
		isSpeedUping = false;
		// Every scene load starts from four followers, because the singleton would otherwise keep
		// the count left by the previous round, which is -1 after a game over.
		TheGame.Instance.CurrentBalls = 4;
	}

	void Start ()
	{
		// The first ball becomes the head and is entry 0 of mSnakeBalls; StartGame then appends
		// CurrentBalls followers, so during play the list holds one entry more than CurrentBalls.
		SetSnakeHead (CreateSnakeBall (0f, 0f));
		// TheGame's state carries over from the scene that was just reloaded, so GameOver here
		// means the previous round ended (RestartGame sets it through CancelCountDown) and the
		// rate dialog and screen ad follow.
		if (TheGame.Instance.CurrentState == GameState.GameOver) {
			RequestRateLogic.showRateDialog (mainCanvas);
			ADManager.ShowScreenAD ();
		}
	}

	public void StartGame ()
	{
		ADManager.HideBannerAd ();
		// Each run begins at the base speed; AddScore raises it from here as points come in.
		mSpeed = moveSpeed;
		gameStartPanel.SetActive (false);
		TheGame.Instance.CurrentState = GameState.Playing;
		scoreText.gameObject.SetActive (true);
		scoreText.SetText (string.Empty + currentScore);
		setCurrentBalls (TheGame.Instance.CurrentBalls);
		// Followers are created at the head's own z and only separate once the head moves, because
		// FixedUpdate pulls a ball forward but never pushes it back.
		AddSnakeBallToLast (TheGame.Instance.CurrentBalls);
	}

	/// <summary>
	/// Turns a ball into the head: caches its Rigidbody for FixedUpdate, adds the behaviour that
	/// forwards trigger contacts, enables its sphere collider and retags it from SnakeBall to
	/// SnakeHead. Called for the first ball and again whenever a block hit promotes the next ball.
	/// </summary>
	void SetSnakeHead (GameObject snakehead)
	{
		body = snakehead.transform.GetComponent<Rigidbody> ();
		mSnakeHeadBehaviour = snakehead.AddComponent<SpiralSnakeHeadBehaviour>();
		var col = snakehead.GetComponent<SphereCollider> ();
		col.enabled = true;
		snakehead.tag = Tags.SnakeHead;
		mSnakehead = snakehead;
	}

	/// <summary>
	/// Spawns a ball at (0, 0, posZ) with the given roll, appends it to mSnakeBalls and applies the
	/// round's skins; it stays tagged SnakeBall unless SetSnakeHead retags it.
	/// </summary>
	GameObject CreateSnakeBall (float posZ, float rotationZ)
	{
		var snakeball = GameObject.Instantiate (SnakeHeadPrefabs, new Vector3 (0f, 0f, posZ), Quaternion.identity);
		snakeball.transform.eulerAngles = new Vector3 (0f, 0f, rotationZ);
		snakeball.tag = Tags.SnakeBall;
		mSnakeBalls.Add (snakeball);
		SetSnakeMaterial (snakeball);
		return snakeball;
	}

	/// <summary>
	/// Gives the child named "ball" a two-material array from the skin indices chosen in Awake, so
	/// every ball in a round shares the same pair.
	/// </summary>
	void SetSnakeMaterial (GameObject snakeball)
	{
		var ballGO = snakeball.transform.Find("ball");
		var ballMR = ballGO.GetComponent<MeshRenderer> ();
        Material[] mats = new Material[] { SnakeMaterials[TheGame.Instance.CurrentBallSkins_1], SnakeMaterials[TheGame.Instance.CurrentBallSkins_2] };
		ballMR.materials = mats;
    }

	/// <summary>
	/// Effects are tracked in mEffects so FixedUpdate can destroy them once the head has moved far
	/// enough past.
	/// </summary>
	void AddExplodeEffect (float posZ, float rotationZ)
	{
		var explodeGO = GameObject.Instantiate (ExplodeEffect, new Vector3 (0f, 0f, posZ), Quaternion.identity);
		explodeGO.transform.eulerAngles = new Vector3 (0f, 0f, rotationZ);
		mEffects.Add (explodeGO);
	}

	void FixedUpdate ()
	{
		if (TheGame.Instance.CurrentState == GameState.Playing && mSnakehead && body) {
			if (isSpeedUping) {
				// A boost ends once the head is 242 units past where it began; started at z 100,
				// it stops at the first step with z at or above 342. Checking before the velocity
				// is set lets the restored speed apply in the same step.
				if (mSnakehead.transform.position.z - startPosZ >= SpeedUpDistance) {
					StopSpeedup ();
				}
			}
			body.velocity = new Vector3 (0f, 0f, mSpeed);
			// x and y are pinned to 0 so the head travels only along the axis; steering changes
			// only its roll.
			mSnakehead.transform.position = new Vector3 (0f, 0f, mSnakehead.transform.position.z);
			// This object follows the head but only forward, so it never moves back along z.
			if (mSnakehead.transform.position.z > transform.position.z) {
				transform.position = mSnakehead.transform.position;
			}
			for (int i = 1, length = mSnakeBalls.Count;i < length;i++) {
				var prevBall = mSnakeBalls [i - 1];
				var currBall = mSnakeBalls [i];
				var prevPosZ = prevBall.transform.position.z;
				var currPosZ = currBall.transform.position.z;
				// Each follower may trail the ball ahead by at most 2 units, or 1 unit for the
				// first follower, and is only moved forward. Example: ball ahead at z 10 and
				// follower at 7 gives offSet 1, so it moves to 8; as the first follower offSet is
				// 2 and it moves to 9.
				var offSet = prevPosZ - currPosZ - 2f;
				if (i == 1) {
					offSet += 1f;
				}
				if (offSet > 0f)
					currBall.transform.position = new Vector3 (0f, 0f, currPosZ + offSet);
				var prevAngle = prevBall.transform.eulerAngles.z;
				var currAngle = currBall.transform.eulerAngles.z;
				// The target roll equals that of the ball ahead, and each step slerps halfway
				// toward it, so a turn reaches later balls with a lag that grows down the chain.
				var angleOff = prevAngle - currAngle;
				if (Mathf.Abs (angleOff) > 0f) {
					var newAngle = new Vector3 (0f, 0f, (currBall.transform.eulerAngles.z + angleOff));
					var quaternion = Quaternion.Euler (newAngle);
					currBall.transform.rotation = Quaternion.Slerp (currBall.transform.rotation, quaternion, 0.5f);

				}

			}
			GameObject effect = null;
			for (int i = 0; i < mEffects.Count; i++) {
				effect = mEffects [i];
				if (effect) {
					//后面6个sphere时移除光圈
					if (effect.transform.position.z - mSnakehead.transform.position.z < -6f) {
						GameObject.Destroy (effect);
						mEffects.Remove (effect);
					}
				}
			}
		}
	}
	/// <summary>
	/// LeanTouch's events are static, and these listeners are removed again in OnDisable so the
	/// component left behind by a scene reload is no longer called.
	/// </summary>
	void OnEnable(){
		Lean.Touch.LeanTouch.OnGesture += OnGesture;
		Lean.Touch.LeanTouch.OnFingerTap += OnTap;
		CrossPlatform.Instance.OnRewardVideoCompleteEvent.AddListener (OnVideoWatched);
		CrossPlatform.Instance.OnWaittingTaskFinishedEvent.AddListener (OnWaitingTaskFinished);
	}
	void OnDisable(){
		Lean.Touch.LeanTouch.OnGesture -= OnGesture;
		Lean.Touch.LeanTouch.OnFingerTap -= OnTap;
		CrossPlatform.Instance.OnRewardVideoCompleteEvent.RemoveListener (OnVideoWatched);
		CrossPlatform.Instance.OnWaittingTaskFinishedEvent.RemoveListener (OnWaitingTaskFinished);
	}

	private void OnGesture(List<Lean.Touch.LeanFinger> finger){
		// Steering is locked while boosting; any drag outside play, pause and a continue's wait
		// starts the game instead.
		if (!Lean.Touch.LeanTouch.GuiInUse && mSnakehead && !isSpeedUping) {
			if (TheGame.Instance.CurrentState == GameState.Playing) {
				// Dragging right lowers the roll angle by rotateSpeedZ for each pixel moved this
				// frame.
				var rotation = new Vector3 (0f, 0f, mSnakehead.transform.eulerAngles.z - rotateSpeedZ * finger [0].ScreenDelta.x);
				mSnakehead.transform.eulerAngles = rotation;
			} else if (TheGame.Instance.CurrentState != GameState.Pause && TheGame.Instance.CurrentState != GameState.WaitForContinue) {
				System.GC.Collect ();
				AudioManager.Instance.PlayClickSound();
				StartGame ();
			}
		}
	}

	private void OnTap(Lean.Touch.LeanFinger finger){
		if (!Lean.Touch.LeanTouch.GuiInUse) {
			// Pause is also the state while the continue offer counts down, so a tap during that
			// countdown restarts instead of continuing.
			if (TheGame.Instance.CurrentState == GameState.Pause || TheGame.Instance.CurrentState == GameState.GameOver) {
				RestartGame ();
			}
		}
	}

	//拾取到小球了
	public void HandleCollectBall (GameObject ball)
	{
		// The pickup's CountText label gives how many balls it adds; the shared count and the
		// chain grow by the same amount, keeping them in step.
		var textGameObject = ball.transform.Find ("CountText");
		var textMesh = textGameObject.GetComponent <TextMeshPro> ();
		var text = textMesh.text;
		int extraBall = MyUtils.GetInt (text);
		setCurrentBalls (TheGame.Instance.CurrentBalls + extraBall);
		AddSnakeBallToLast (extraBall);
		//dead ball
		GameObject.Destroy (ball.transform.parent.gameObject);
		AudioManager.Instance.PlaySound (addCoinSound);
	}

	//处理撞墙了
	public void HandleCollisionBlock (GameObject block)
	{
		if (TheGame.Instance.CurrentBalls >= 0) {
			Transform parent = block.transform.parent;
			var textGO = parent.transform.Find ("block/CountText");
			var textMesh = textGO.GetComponent <TextMeshPro> ();
			var text = textMesh.text;
			// count is what the block's label should show after this hit, so a block showing 3
			// drops to 2.
			int count = MyUtils.GetInt (text) - 1;
			// Only the first contact with a given block records the ball count, head z and roll,
			// so ContinueGame rebuilds the snake where that block was first reached, before any
			// balls were spent on it.
			if (mContactBlock != parent.gameObject) {
				mContactBlock = parent.gameObject;
				mContactBallCount = TheGame.Instance.CurrentBalls;
				mContactPosZ = mSnakehead.transform.position.z;
				mContactAngleZ = mSnakehead.transform.eulerAngles.z;
			}
			// While boosting, the whole block scores its label value and is destroyed without
			// costing a ball.
			if (isSpeedUping) {
				AddScore (count + 1);
				GameObject.Destroy (parent.gameObject);
			} else {
				// Each hit costs one ball; CurrentBalls counts followers only, so a hit with none
				// left gives -1 and ends the round.
				TheGame.Instance.CurrentBalls = TheGame.Instance.CurrentBalls - 1;
				if (TheGame.Instance.CurrentBalls < 0) {
					GameObject.Destroy (mSnakehead);
					HandGameOver ();
					return;
				} else {
					if (count > 0) {
						textMesh.text = count + string.Empty;
					} else {
						//Destroy the block
						GameObject.Destroy (parent.gameObject);
					}
					// The head is replaced rather than moved: the old head is removed and
					// destroyed, and the first follower, which exists because the list still has
					// CurrentBalls + 1 entries, is promoted and given the old roll so the heading
					// does not jump.
					var rotateZ = mSnakehead.transform.eulerAngles.z;
					mSnakeBalls.Remove (mSnakehead);
					GameObject.Destroy (mSnakehead);
					mSnakehead = null;
					SetSnakeHead (mSnakeBalls [0]);
					mSnakehead.transform.eulerAngles = new Vector3 (0f, 0f, rotateZ);

					setCurrentBalls (TheGame.Instance.CurrentBalls);
					AddScore (1);
				}
			}
		} else {
			GameObject.Destroy (mSnakehead);
			GameObject.Destroy (block);
			HandGameOver ();
		}
	}

	/// <summary>
	/// Each new ball is placed at the current tail's z and roll, so three added balls stack at the
	/// tail and FixedUpdate spreads them out as the chain moves; an addcount of 0 or less adds
	/// nothing.
	/// </summary>
	private void AddSnakeBallToLast (int addcount)
	{
		GameObject lastBall = null;
		for (int i = 0; i < addcount; i++) {
			lastBall = mSnakeBalls [mSnakeBalls.Count - 1];
			CreateSnakeBall (lastBall.transform.position.z, lastBall.transform.eulerAngles.z);
		}
	}

	/// <summary>
	/// Keeps the shared count and the head's label in step.
	/// </summary>
	private void setCurrentBalls (int count)
	{
		TheGame.Instance.CurrentBalls = count;
		mSnakeHeadBehaviour.setBallCount (count);
	}

	//收集到加分
	public void AddScore (int score)
	{
		if (TheGame.Instance.CurrentState == GameState.Playing) {
			AudioManager.Instance.PlaySound (addScoreSound);
			// Five bursts for any award above 1 point, otherwise one.
			int effectCount = 1;
			if (score > 1) {
				effectCount = 5;
			}
			for (; effectCount > 0; effectCount--) {
				AddExplodeEffect (mSnakehead.transform.position.z + 1f, mSnakehead.transform.eulerAngles.z);
			}
			currentScore += score;
			scoreText.SetText (string.Empty + currentScore);
			//速度的变化, 不使用收集获取积分的加速
			if (!isSpeedUping) {
				// Speed rises linearly with score up to 1500 points: with moveSpeed 15, a score of
				// 750 gives 22.5 and 1500 or more gives 30. It is skipped during a boost so the
				// boost speed holds, and StopSpeedup later restores the speed saved before the
				// boost.
				float factor = currentScore / 1500f;
				factor = factor > 1f ? 1f : factor;
				mSpeed = moveSpeed + 15 * factor;
			}
		}
	}

	public void HandGameOver ()
	{
		if (TheGame.Instance.CurrentState == GameState.Playing) {
			AudioManager.Instance.PlaySound (gameOverSound);
			// Pause rather than GameOver leaves room for the continue offer, and the Playing check
			// makes repeat calls in the same round do nothing.
			TheGame.Instance.CurrentState = GameState.Pause;
			ShowGameOverPanel ();
		}
	}

	void ShowContinuePanel ()
	{
		continueBtnBg.gameObject.SetActive (true);
		timeCountDownText.gameObject.SetActive (true);
		// Loops without end, scaling the button to 1.1 and back over one second.
		var seq = DOTween.Sequence ().SetLoops (-1);
		seq.Append (continueBtnBg.DOScale (1.1f, 0.5f).SetEase (Ease.Linear));
		seq.Append (continueBtnBg.DOScale (1f, 0.5f).SetEase (Ease.Linear));
		// The first tick comes after one second and then one every second, invoked by method name.
		InvokeRepeating ("CountDown", 1f, 1f);
	}

	void CountDown ()
	{
		// Starting from 5, the label shows 4, 3, 2 and 1 on successive ticks, and the fifth tick
		// closes the offer about five seconds after it opened.
		mLeftTime--;
		if (mLeftTime > 0) {
			timeCountDownText.SetText (string.Empty + mLeftTime);
		} else {
			CancelCountDown ();
		}
	}

	/// <summary>
	/// Ends the continue offer: stops the ticks, hides the countdown and button, and sets GameOver.
	/// </summary>
	void CancelCountDown ()
	{
		CancelInvoke ("CountDown");
		timeCountDownText.gameObject.SetActive (false);
		continueBtnBg.gameObject.SetActive (false);
		TheGame.Instance.CurrentState = GameState.GameOver;
	}

	//继续游戏
	private void ContinueGame ()
	{
		// Rebuilds the snake from the snapshot taken in HandleCollisionBlock: the block that ended
		// the round is destroyed, the list is emptied, and a head plus mContactBallCount followers
		// are created at the recorded z and roll. The state becomes WaitForContinue, in which
		// OnGesture neither steers nor starts; watchVideoContinueFailed moves it on to Playing.
		if (TheGame.Instance.CurrentState != GameState.Playing) {
			continueBtnBg.gameObject.SetActive (false);
			gameOverPanel.SetActive (false);
			scoreText.gameObject.SetActive (true);
			if (mContactBlock) {
				Destroy (mContactBlock);
			}
			mSnakeBalls.Clear ();
			TheGame.Instance.CurrentBalls = mContactBallCount;
			SetSnakeHead (CreateSnakeBall (mContactPosZ, mContactAngleZ));
			setCurrentBalls (TheGame.Instance.CurrentBalls);
			AddSnakeBallToLast (TheGame.Instance.CurrentBalls);
			TheGame.Instance.CurrentState = GameState.WaitForContinue;
		}
	}

	private void ShowGameOverPanel ()
	{
		scoreText.gameObject.SetActive (false);
		gameOverPanel.SetActive (true);
		// A continue is offered only when a reward ad is available; otherwise the round goes
		// straight to GameOver.
		if (ADManager.HasRewardAD()) {
			mLeftTime = 5;
			timeCountDownText.SetText (string.Empty + mLeftTime);
			ShowContinuePanel ();
		} else {
			continueBtnBg.gameObject.SetActive (false);
			TheGame.Instance.CurrentState = GameState.GameOver;
		}
		gameOverScoreText.SetText (string.Empty + currentScore);
		// The best label shows the stored best read before any update; with best 40 and score 55
		// it shows 40, while 55 is stored and posted.
		var bestScore = GamePlayerPrefs.GetInt (GameConstans.KEY_SPIRAL_BEST_SCORE);
		bestScoreText.SetText (string.Empty + bestScore);
		if (currentScore > bestScore) {
			GamePlayerPrefs.SetInt (GameConstans.KEY_SPIRAL_BEST_SCORE, currentScore);
			CrossPlatform.Instance.PostScore (currentScore, PlatformConstants.leaderboard_spiral_id);
		}
		ADManager.showBannerAD (true);
	}

	public void BackToStartScene(){		
		AudioManager.Instance.PlayClickSound();
		// Clearing DOTween before the reload drops running tweens such as the looping button
		// pulse.
		DOTween.Clear (false);
		System.GC.Collect ();
		// Reloads this same scene by name and, unlike RestartGame, leaves TheGame's state as it
		// is.
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}

	public void RestartGame ()
	{	
		CancelCountDown ();
		AudioManager.Instance.PlayClickSound();
		DOTween.Clear (false);
		System.GC.Collect ();
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}
	public void RateGame(){
		AudioManager.Instance.PlayClickSound();
		CrossPlatform.Instance.RateGame(PlatformConstants.app_id);
	}

	public void showLeaderborad(){
		AudioManager.Instance.PlayClickSound();
		CrossPlatform.Instance.ShowLeaderboard (PlatformConstants.leaderboard_spiral_id);
	}

	public void shareGame ()
	{
		AudioManager.Instance.PlayClickSound();
		var localized = Lean.Localization.LeanLocalization.GetTranslationText ("Share_Msg_for_over");
		CrossPlatform.Instance.ShareGame (string.Format (localized, currentScore), PlatformConstants.share_url, PlatformConstants.share_thumbimg);
	}
	public void WatchVideoContinueGame(){
		AudioManager.Instance.PlayClickSound();
		ADManager.ShowRewardAD();
		// Stopping the ticks keeps the offer from expiring while the video plays; the state stays
		// Pause.
		CancelInvoke ("CountDown");
	}

	void OnVideoWatched(){
		// Acts only while the continue button is still shown, meaning the offer had not expired;
		// ContinueGame then runs 0.1 s later through Invoke.
		if (continueBtnBg.gameObject.activeSelf) {
			Invoke ("ContinueGame", 0.1f);
		}
	}

	public void OnWaitingTaskFinished ()
	{
		StartCoroutine (watchVideoContinueFailed ());
	}

	IEnumerator watchVideoContinueFailed ()
	{
		// After half a second, a state still at Pause means no continue was granted, so the offer
		// closes as GameOver; WaitForContinue means ContinueGame ran, so play resumes.
		yield return new WaitForSeconds (.5f);
		if (TheGame.Instance.CurrentState == GameState.Pause) {
			continueBtnBg.gameObject.SetActive (false);
			TheGame.Instance.CurrentState = GameState.GameOver;
		} else if (TheGame.Instance.CurrentState == GameState.WaitForContinue) {
			TheGame.Instance.CurrentState = GameState.Playing;
		}
	}

	/// <summary>
	/// Returns the current head, which changes each time a block hit promotes a follower.
	/// </summary>
	public GameObject getSnakehead ()
	{
		return mSnakehead;
	}

	//Handle A collsion when collet a map POWER UP
	public void HandleSpeedUp (GameObject speedup)
	{
		// A pickup touched during a boost is ignored and left in place.
		if (!isSpeedUping) {
			GameObject.Destroy (speedup);

			AudioManager.Instance.PlaySound (addCoinSound);

			//Add fire effect
			mFire = mSnakehead.gameObject.transform.Find ("fire");
			mFire.gameObject.SetActive (true);
			// tempSpeed holds the current speed for StopSpeedup, and the boost runs at 60 until
			// FixedUpdate sees 242 units covered.
			tempSpeed = mSpeed;
			isSpeedUping = true;
			startPosZ = mSnakehead.transform.position.z;
			mSpeed = 60f;
		}
	}

	void StopSpeedup ()
	{
		isSpeedUping = false;
		mSpeed = tempSpeed;
		mFire.gameObject.SetActive (false);
	}
}
