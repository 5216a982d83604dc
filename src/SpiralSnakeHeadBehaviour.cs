/*
 * Lives on the current snake head, shows its ball count and forwards trigger contacts to
 * GameLogicSpiral according to the other object's tag: Ball, Block or SpeedUp.
 */
using UnityEngine;
using TMPro;

public class SpiralSnakeHeadBehaviour : MonoBehaviour
{

	private GameLogicSpiral mGamelogic;
	private TextMeshPro mCountText;

	void Awake ()
	{
		// Needs a scene object named GameLogic that carries GameLogicSpiral.
		mGamelogic = GameObject.Find ("GameLogic").GetComponent<GameLogicSpiral> ();
		var textGameObject = transform.Find ("CountText");
		mCountText = textGameObject.GetComponent <TextMeshPro> ();
		mCountText.gameObject.SetActive(true);
	}

	void Update ()
	{
		
	}

	void OnTriggerEnter (Collider other)
	{
		// Contacts outside Playing are dropped, so nothing is handled during Pause or after a game
		// over.
		if (TheGame.Instance.CurrentState == GameState.Playing) {	
			if (other.gameObject.CompareTag (Tags.Ball)) {
				mGamelogic.HandleCollectBall (other.gameObject);
			} else if (other.gameObject.CompareTag (Tags.Block)) {
				mGamelogic.HandleCollisionBlock (other.gameObject);
			} else if (other.gameObject.CompareTag (Tags.SpeedUp)) {
				mGamelogic.HandleSpeedUp (other.gameObject);
			}
		}
	}

	public void setBallCount (int count)
	{
		mCountText.text = string.Empty + count;
	}
}
