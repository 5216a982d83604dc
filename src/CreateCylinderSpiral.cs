/*
 * Lays tube segments 6 units apart along z, from behind the snake up to frontDistanceToAdd ahead
 * of it, and gives each segment the material chosen by the current skin index. Start fills the
 * initial run. Update destroys segments that fall behind and adds at most one new segment per
 * frame. Unlike the ring spawner, Update runs whatever the game state.
 */
using UnityEngine;

public class CreateCylinderSpiral : MonoBehaviour
{
    public GameObject CylinderPrefabs;

    [Header("最后一个圈离蛇头多远时候创建下一个外圈")]
    public float frontDistanceToAdd = 36;

    [Header("距离蛇头多远时候清除外圈")]
    public float backDistanceToClear = -18;

    private Transform snakeTransform;

    /// <summary>
    /// With the snake at z 0, Start makes twelve segments from z -30 to 36 and stops once
    /// lastPositionZ reaches 36.
    /// </summary>
    private float lastPositionZ = -36;

    [Header("管子颜色列表")]
    public Material[] CylinderMaterials;

    // Start is called before the first frame update
    void Start()
    {
        snakeTransform = GameObject.Find("GameLogic").GetComponent<GameLogicSpiral>().transform;

        // create
        while (lastPositionZ - snakeTransform.position.z < frontDistanceToAdd)
        {
            lastPositionZ += 6;
            GameObject go = Instantiate(CylinderPrefabs, new Vector3(0, 0, lastPositionZ), Quaternion.identity);
            go.transform.SetParent(transform);
            SetCylinderMaterial(go);
        }
    }

    // Update is called once per frame
    void Update()
    {
        GameObject go = null;
        int childs = transform.childCount;
        for (int i = 0; i < childs; i++)
        {
            go = transform.GetChild(i).gameObject;
            // Same rule as the ring spawner: by default, any segment more than 18 units behind the
            // snake is destroyed.
            if (go.transform.position.z - snakeTransform.position.z < backDistanceToClear)
            {
                Destroy(go);
            }
        }

        if (lastPositionZ - snakeTransform.position.z < frontDistanceToAdd)
        {
            lastPositionZ += 6;
            GameObject go2 = Instantiate(CylinderPrefabs, new Vector3(0, 0, lastPositionZ), Quaternion.identity);
            go2.transform.SetParent(transform);

            SetCylinderMaterial(go2);
        }
    }

    void SetCylinderMaterial(GameObject cylinder)
    {
        MeshRenderer mesh = cylinder.GetComponent<MeshRenderer>();
        Material targetMaterial = CylinderMaterials[TheGame.Instance.CurrentSkins];
        mesh.material = targetMaterial;
    }


}
