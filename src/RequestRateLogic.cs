/*
 * Decides when to show the rating prompt prefab by counting launches in stored preferences until
 * KEY_HAS_RATED is nonzero. The Start path runs once and then destroys its own object.
 * showRateDialog is a static variant with a larger first gap and cap, and both paths share the
 * same stored counters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RequestRateLogic : MonoBehaviour
{

    public const string KEY_HAS_RATED = "KEY_HAS_RATED";

    public Transform canvas;

    // Use this for initialization
    void Start()
    {

        if (GamePlayerPrefs.GetInt(KEY_HAS_RATED) == 0)
        {
            int startupCount = GamePlayerPrefs.GetInt("startup_count_for_rate") + 1;
            GamePlayerPrefs.SetInt("startup_count_for_rate", startupCount);

            // A stored 0 means no gap has been set yet, so the first prompt comes on the third
            // counted start.
            if (GamePlayerPrefs.GetInt("wait_count_for_rate") == 0)
            {
                GamePlayerPrefs.SetInt("wait_count_for_rate", 3);
            }

            int waitCount = GamePlayerPrefs.GetInt("wait_count_for_rate");

            Debug.Log("waitCount = " + waitCount);

            // The count resets on each prompt, so this is a plain match. The gap grows by 3 up to
            // 9, giving prompts after 3, 6 and 9 starts, then every 9.
            if (startupCount % waitCount == 0)
            {
                GamePlayerPrefs.SetInt("startup_count_for_rate", 0);

                if (waitCount < 9)
                {
                    GamePlayerPrefs.SetInt("wait_count_for_rate", waitCount + 3);
                }

                GameObject RequesRatePanel = Resources.Load("RequesRatePanel", typeof(GameObject)) as GameObject;

                Instantiate(RequesRatePanel, canvas);
            }
        }

        Destroy(gameObject);
    }


    public static void showRateDialog(Transform mainCanvas)
    {
        if (GamePlayerPrefs.GetInt(KEY_HAS_RATED) == 0)
        {
            int startupCount = GamePlayerPrefs.GetInt("startup_count_for_rate") + 1;
            GamePlayerPrefs.SetInt("startup_count_for_rate", startupCount);

            // Same scheme with a first gap of 6 growing to 12. Whichever path stores a gap first
            // sets the starting value for both.
            if (GamePlayerPrefs.GetInt("wait_count_for_rate") == 0)
            {
                GamePlayerPrefs.SetInt("wait_count_for_rate", 6);
            }

            int waitCount = GamePlayerPrefs.GetInt("wait_count_for_rate");

            Debug.Log("waitCount = " + waitCount);

            if (startupCount % waitCount == 0)
            {
                GamePlayerPrefs.SetInt("startup_count_for_rate", 0);

                if (waitCount < 12)
                {
                    GamePlayerPrefs.SetInt("wait_count_for_rate", waitCount + 3);
                }

                GameObject RequesRatePanel = Resources.Load("RequesRatePanel", typeof(GameObject)) as GameObject;

                Instantiate(RequesRatePanel, mainCanvas);
            }
        }
    }
}
