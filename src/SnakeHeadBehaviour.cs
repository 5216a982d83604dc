/*
 * GameLogic adds this to the current head. Awake finds the GameLogic object and the head's
 * CountText label. During Playing, trigger contacts are passed to GameLogic by tag, for pickups,
 * blocks and speed-ups. Outside Playing all contacts are ignored, which stops further hits after
 * game over. setBallCount shows the count on the head.
 */
using UnityEngine;
using TMPro;

public class SnakeHeadBehaviour : MonoBehaviour {

    private GameLogic mGamelogic;
    private TextMeshPro mCountText;
	// Use this for initialization
	void Awake () {
        mGamelogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        Transform ballT = transform.Find("CountText");
        mCountText = ballT.GetComponent<TextMeshPro>();
        mCountText.gameObject.SetActive(true);

        // Skins other than 0 get dark text, matching GameLogic's score text.
        if (TheGame.Instance.CurrentVortexSkins != 0)
        {
            mCountText.color = new Color(0.07843137f, 0.07843137f, 0.07843137f);
        }
    }
	
	// Update is called once per frame
	void Update () {	
	}

    void OnTriggerEnter(Collider other)
    {
        if (TheGame.Instance.CurrentState == GameState.Playing)
        {
            // Tags are checked in order, and an object matching none is ignored.
            if (other.gameObject.CompareTag(Tags.Ball))
            {
                mGamelogic.HandleCollectBall(other.gameObject);
            }
            else if (other.gameObject.CompareTag(Tags.Block))
            {
                mGamelogic.HandleCollisionBlock(other.gameObject);                
            }
            else if (other.gameObject.CompareTag(Tags.SpeedUp))
            {
                mGamelogic.HandleSpeedUp(other.gameObject);
            }
        }
    }

    public void setBallCount(int count)
    {
        mCountText.text = string.Empty+count;
    }
}
