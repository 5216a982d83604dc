/*
 * Keeps the camera a fixed z distance from the GameLogic object. It also turns the camera and the
 * directional light about the world z axis by however much the snake head's z rotation changed
 * since the previous frame. Start caches the logic, the head and its starting angle, and sets the
 * background from the current skin index. Update acts only while the state is Playing.
 */
using UnityEngine;

public class CameraFollowSpiral : MonoBehaviour
{
    private Transform target;
    private float offsetZ;

    private Vector3 newPos;

    private GameObject targetBall;

    private GameLogicSpiral logic;

    private float offsetAngleZ = 0.0f;
    /// <summary>
    /// The head's z angle from the previous frame, so each frame turns by the difference from it.
    /// </summary>
    private float targetBallAngleZ;

    public Transform DirectionalLight;

    [Header("游戏背景颜色列表")]
    public Material[] BgMaterials;

    // Start is called before the first frame update
    void Start()
    {
        logic = GameObject.Find("GameLogic").GetComponent<GameLogicSpiral>();
        target = logic.transform;
        offsetZ = transform.position.z - target.position.z;

        targetBall = logic.getSnakehead();
        targetBallAngleZ = targetBall.transform.eulerAngles.z;
        offsetAngleZ = 0.0f;
        SetBgMaterial();
    }

    // Update is called once per frame
    void Update()
    {
        if(TheGame.Instance.CurrentState == GameState.Playing)
        {
            newPos.x = transform.position.x;
            newPos.y = transform.position.y;

            newPos.z = target.position.z + offsetZ;
            transform.position =  newPos;

            if (targetBall == null)
            {
                targetBall = logic.getSnakehead();
            }
            // eulerAngles.z wraps at 360, so a step from 359 to 1 gives -358, and turning by -358
            // degrees lands on the same orientation as +2.
            offsetAngleZ = targetBall.transform.eulerAngles.z - targetBallAngleZ;
            targetBallAngleZ = targetBall.transform.eulerAngles.z;

            Vector3 axis = new Vector3(0, 0, transform.position.z);
            transform.RotateAround(axis, Vector3.forward, offsetAngleZ);

            DirectionalLight.RotateAround(Vector3.zero, Vector3.forward, offsetAngleZ);
        }
    }

    void SetBgMaterial()
    {
        Transform BackGround = transform.Find("Quad");
        MeshRenderer mesh = BackGround.GetComponent<MeshRenderer>();
        Material targetMaterial = BgMaterials[TheGame.Instance.CurrentSkins];
        mesh.material =  targetMaterial;
    }

}
