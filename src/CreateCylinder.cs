/*
 * Keeps a run of cylinder segments, spaced 12 units along z, ahead of the GameLogic object. Start
 * fills the run until the front segment is frontDistanceToAdd ahead. After that, Update destroys
 * child segments that have fallen more than backDistanceToClear behind and adds at most one
 * segment per frame. The prefab comes from TheGame.Instance.CurrentVortexSkins, so that index must
 * be valid for CylinderPrefabs.
 */
using UnityEngine;

public class CreateCylinder : MonoBehaviour {

    public GameObject[] CylinderPrefabs;
    private Transform snakeTransform;
    [Header("最后一个圈离蛇头多远时候创建下一个外圈")]
    public float frontDistanceToAdd=36f;
    [Header("距离蛇头多远时候清除外圈")]
    public float backDistanceToClear=-18f;
    /// <summary>
    /// This starts three segments back. With the tracked object at z 0 and the default 36, Start
    /// creates six segments, at -24, -12, 0, 12, 24 and 36.
    /// </summary>
    private float lastPositionZ = (0-(12*3));

	// Use this for initialization
	void Start () {
        snakeTransform = GameObject.Find("GameLogic").GetComponent<GameLogic>().transform;
        while (lastPositionZ - snakeTransform.position.z < frontDistanceToAdd)
        {
            lastPositionZ += 12;
            CreateCylinders();
        }        
	}
	
	// Update is called once per frame
	void Update () {
        GameObject child = null;
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            child = transform.GetChild(i).gameObject;
            // Destroy takes effect at the end of the frame, so the child count read before the
            // loop stays valid for GetChild.
            if ((child.transform.position.z - snakeTransform.position.z) < backDistanceToClear)
            {
                Destroy(child);
            }
        }
        if ((lastPositionZ - snakeTransform.position.z) < frontDistanceToAdd)
        {
            lastPositionZ += 12;
            CreateCylinders();
        }
    }

    void CreateCylinders()
    {        
        GameObject cylinder = Instantiate(CylinderPrefabs[TheGame.Instance.CurrentVortexSkins], new Vector3(0, 0, lastPositionZ), Quaternion.identity);
        cylinder.transform.SetParent(transform);
        // The prefab's x tilt is kept, while y and z are zeroed.
        cylinder.transform.eulerAngles = new Vector3(CylinderPrefabs[TheGame.Instance.CurrentVortexSkins].transform.eulerAngles.x,0,0);
    }
}
