/*
 * Persists across scenes and saves a numbered PNG screenshot on each S key press; the static
 * counter keeps numbering going across instances.
 */
using UnityEngine;

public class TakeScreenShot : MonoBehaviour {

	void Start () {
        DontDestroyOnLoad(gameObject);
    }

    static int count = 0;

	void Update () {

        if (Input.GetKeyDown(KeyCode.S))
        {
            count++;
            UnityEngine.ScreenCapture.CaptureScreenshot("/Users/player/Desktop/screenshot"+ count + ".png");
        }
    }


}
