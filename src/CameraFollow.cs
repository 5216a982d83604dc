/*
 * During play, moves the camera only along Z so it keeps a fixed gap from the GameLogic object.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    private Transform target;
    private float offsetZ;
    private Vector3 newPos;

    void Start()
    {
        target = GameObject.Find("GameLogic").GetComponent<GameLogic>().transform;
        // The gap is taken once at Start; for example, a camera at Z -10 and a target at Z 0 keep
        // a gap of -10 from then on.
        offsetZ = transform.position.z - target.position.z;

    }

    void Update()
    {

        if (TheGame.Instance.CurrentState == GameState.Playing)
        {
            newPos.x = transform.position.x;
            newPos.y = transform.position.y;
            newPos.z = target.position.z + offsetZ;
            transform.position = newPos;
        }
    }

}
