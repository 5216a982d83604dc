/*
 * Handles the start screen's buttons: start, sound, rate, share, leaderboard, mode switch, and
 * remove-ads purchase or restore, each playing the click sound first. Purchase and restore results
 * arrive through CrossPlatform events that are subscribed only while this component is enabled,
 * and a matching result closes ads for good.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class StartSceneUI : MonoBehaviour {

	public Button soundButton;
	public RectTransform buttonBarTransform;

	void Start(){
		AudioManager.Instance.UpdateSoundButton (soundButton);
		ADManager.showBannerAD(true);
	}

	//开始游戏
	public void startGame()
	{
		AudioManager.Instance.PlayClickSound();
		GC.Collect();
		// Always loads the spiral scene; that scene's Awake moves on to the vortex scene when
		// vortex mode is stored.
		SceneManager.LoadScene(GameConstans.SPIRAL_MODE);
	}
	#region IAP Zone		
	public void restore(){
		AudioManager.Instance.PlayClickSound();
		CrossPlatform.Instance.RestoreItems ();
	}

	public void removeAD(){
		AudioManager.Instance.PlayClickSound();
		CrossPlatform.Instance.BuyItem (PlatformConstants.item_id_remove_ad);
	}

	void OnEnable(){
		CrossPlatform.Instance.OnIAPRestoreFinishedEvent.AddListener(OnRestoreItemSucceed);
		CrossPlatform.Instance.OnBuyItemFinishedEvent.AddListener(OnBuyRemoveADFinished);
	}
	void OnDisable(){
		CrossPlatform.Instance.OnIAPRestoreFinishedEvent.RemoveListener(OnRestoreItemSucceed);
		CrossPlatform.Instance.OnBuyItemFinishedEvent.RemoveListener(OnBuyRemoveADFinished);
	}

	/// <summary>
	/// Runs for every restore notification, whatever itemId it carries.
	/// </summary>
	public void OnRestoreItemSucceed(string itemId){
		ADManager.CloseAllADForever ();
	}

	public void OnBuyRemoveADFinished (string itemId)
	{
		//OnBuyItemFinished(): com.example.snakevortex.removeads:1
		string[] itemIds = itemId.Split(':');
		if(PlatformConstants.item_id_remove_ad.Equals(itemIds[0]) && int.Parse(itemIds[1])==1){
			ADManager.CloseAllADForever();
		}
	}
	#endregion

	#region Misc Zone
	//评论游戏
	public void RateGame(){
		AudioManager.Instance.PlayClickSound();
		CrossPlatform.Instance.RateGame(PlatformConstants.app_id);
	}

	//排行榜
	public void showLeaderborad(){
		AudioManager.Instance.PlayClickSound();
		
		// Picks the leaderboard from the stored mode; any other stored value shows none.
		if (GamePlayerPrefs.GetInt (GameConstans.KEY_CURRENT_MODE) == (int)GameMode.Spiral_Mode) {
			CrossPlatform.Instance.ShowLeaderboard (PlatformConstants.leaderboard_spiral_id);
		} else if (GamePlayerPrefs.GetInt (GameConstans.KEY_CURRENT_MODE) == (int)GameMode.Vortex_Mode) {
			CrossPlatform.Instance.ShowLeaderboard (PlatformConstants.leaderboard_id);
		}
	}

	public void shareGame(){
		AudioManager.Instance.PlayClickSound();
		CrossPlatform.Instance.ShareGame(Lean.Localization.LeanLocalization.GetTranslationText("Share_Msg"), PlatformConstants.share_url, PlatformConstants.share_thumbimg);
	}
	public void toggleButtonBar ()
	{
		AudioManager.Instance.PlayClickSound();
		// Acts only when the bar is fully open (scale y 1) or fully closed (0), so taps during the
		// 0.2 s tween are ignored; DOKill stops any leftover tween first.
		if (buttonBarTransform.transform.localScale.y >= 1f) {
			buttonBarTransform.DOKill (false);
			buttonBarTransform.DOScaleY (0f, 0.2f);
		} else if (buttonBarTransform.transform.localScale.y <= 0f) {
			buttonBarTransform.DOKill (false);
			buttonBarTransform.DOScaleY (1f, 0.2f);
		}
	}
	#endregion

	#region GameMode Zone
	public void switchGameMode ()
	{
		AudioManager.Instance.PlayClickSound();
		// Flips the stored mode and loads that mode's scene; a stored value that is neither mode
		// changes nothing.
		if (GamePlayerPrefs.GetInt (GameConstans.KEY_CURRENT_MODE) == (int)GameMode.Spiral_Mode) {
			GamePlayerPrefs.SetInt (GameConstans.KEY_CURRENT_MODE, (int)GameMode.Vortex_Mode);
			GC.Collect ();
			SceneManager.LoadScene (GameConstans.VORTEX_MODE);
		} else if(GamePlayerPrefs.GetInt (GameConstans.KEY_CURRENT_MODE) == (int)GameMode.Vortex_Mode) {
			GamePlayerPrefs.SetInt (GameConstans.KEY_CURRENT_MODE, (int)GameMode.Spiral_Mode);
			GC.Collect ();
			SceneManager.LoadScene (GameConstans.SPIRAL_MODE);
		}
	}
	#endregion

	//声音开关
	public void setSound(){
		AudioManager.Instance.PlayClickSound();
		AudioManager.Instance.SetSound (soundButton);
	}
}
