/*
 * Singleton holding the round state, ball count and skin indices that the game scenes share; being
 * a plain static, it outlives scene loads.
 */
using UnityEngine;

public class TheGame
{
	private TheGame() {}

	private GameState currentState;
	private int mCurrentSkins;
	private int mCurrentVortexSkins;
	private int mCurrentBallSkins_1;
	private int mCurrentBallSkins_2;
	/// <summary>
	/// Four followers before any scene sets it; GameLogicSpiral.Awake also resets it to 4.
	/// </summary>
	private int mCurrentBalls = 4;

	private static readonly object locker = new object();  
    private static TheGame sInstance = null;  


	/// <summary>
	/// Created on first access; the second null check inside the lock stops two threads from both
	/// creating it.
	/// </summary>
	public static TheGame Instance {  
		get {  
			if (sInstance == null) {  
				lock (locker) {  
					if (sInstance == null){
						sInstance = new TheGame();
					}
				}  
			}  
			return sInstance;  
		}  
	}

	public GameState CurrentState {
		get{
			return currentState;
		}
		set{
			currentState = value;
		}
	}

	public int CurrentBalls {
		get{
			return mCurrentBalls;
		}
		set{
			mCurrentBalls = value;
		}
	}

	public int CurrentSkins {
		get{
			return mCurrentSkins;
		}
		set{
			mCurrentSkins = value;
		}
	}

	public int CurrentVortexSkins {
		get{
			return mCurrentVortexSkins;
		}
		set{
			mCurrentVortexSkins = value;
		}
	}

	public int CurrentBallSkins_1 {
		get{
			return mCurrentBallSkins_1;
		}
		set{
			mCurrentBallSkins_1 = value;
		}
	}

	public int CurrentBallSkins_2 {
		get{
			return mCurrentBallSkins_2;
		}
		set{
			mCurrentBallSkins_2 = value;
		}
	}
		
	/// <summary>
	/// Looks up both localization keys and passes the translated texts to CrossPlatform's alert.
	/// </summary>
	public void ShowAlertDialog(string localMsgName, string localBtnName)
	{
		var locMsg = Lean.Localization.LeanLocalization.GetTranslation(localMsgName).Text;
		var locBtn = Lean.Localization.LeanLocalization.GetTranslation(localBtnName).Text;
		CrossPlatform.Instance.ShowAlertDialog (locMsg, locBtn);
	}
}
