/*
 * Keeps a static reference to the most recently awakened instance. CreateStuff instantiates a
 * random entry of stuffs at a position, turned by rotateY about the y axis. RecycleStuff destroys
 * the object rather than storing it.
 */
using UnityEngine;

public class StuffPoolManager : MonoBehaviour {

    private static StuffPoolManager instance = null;

    public static StuffPoolManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The array starts as six nulls. Since any index can be picked, every entry must be assigned.
    /// </summary>
    public GameObject[] stuffs = new GameObject[6];

    void Awake()
    {
        instance = this;
    }

    public GameObject CreateStuff(Vector3 position,float rotateY)
    {
        int index = Random.Range(0, stuffs.Length);        
        GameObject stuff = Instantiate(stuffs[index], position, Quaternion.Euler(new Vector3(0, rotateY, 0)));
        // Copying the prefab's name replaces the "(Clone)" suffix that Instantiate adds.
        stuff.name = stuffs [index].name;
        return stuff;
    }

	public void RecycleStuff(GameObject stuff)
    {
        Destroy(stuff);
    }
    
    public bool CheckIsNeedRecyleStuff(GameObject stuff)
    {
        // Returns true only when the object has no children.
        bool need = true;
        int childCount = stuff.transform.childCount;
        if (childCount > 0)
        {
            need = false;
        }
        return need;
    }   
}
