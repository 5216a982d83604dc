/*
 * Spawns rings of walls, eaten balls and speed-up pickups ahead of the snake, 12 units apart along
 * z, and destroys what falls behind it. Start lays a fixed opening sequence. CreateRandomElement
 * then picks each next ring's kind from the previous ring's kind. CreateElement places up to eight
 * items in 45-degree slots at a random rotation. Every spawned object is parented to this object,
 * and those children are what Update scans for cleanup. In each full-wall ring after the first,
 * one slot gets a low score derived from the current ball count.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateBlockandBallSpiral : MonoBehaviour
{
    public GameObject[] BlockPrefabs;

    public GameObject BallPrefabs;

    public GameObject SpeedupPrefabs;

    [Header("最后一个圈离蛇头多远时候创建下一个外圈")]
    public float frontDistanceToAdd = 36;

    [Header("距离蛇头多远时候清除外圈")]
    public float backDistanceToClear = -18;

    private Transform snakeTransform;

    /// <summary>
    /// The z of the most recently spawned ring. It starts at 0, grows by 12 per ring and is
    /// compared with the snake's z to decide when to spawn.
    /// </summary>
    private float lastPositionZ;

    private float mBallAngleOffset = -112.5f;

    /// <summary>
    /// The kind of the last ring made, which steers the next pick.
    /// </summary>
    private ElementType lastElementType;

    private const int ELEMENT_COUNT = 8;
    /// <summary>
    /// Slot angles for the ring being built, refilled by every CreateElement call.
    /// </summary>
    private float[] mAllAngles;

    // 墙样式
    private int mRandomBlockStyle;

    [Header("被吃的球颜色列表")]
    public Material[] BallMaterials;

    /// <summary>
    /// Counts consecutive picks made right after a ball ring. Once it passes 2, a full wall is
    /// forced.
    /// </summary>
    private int mContinuousCount;

    /// <summary>
    /// Counts mixed-ring picks since the last full-wall pick. The third one is turned into a full
    /// wall.
    /// </summary>
    private int mContinuousBlock;

    // Start is called before the first frame update
    void Start()
    {
        snakeTransform = GameObject.Find("GameLogic").GetComponent<GameLogicSpiral>().transform;
        
        mAllAngles = new float[ELEMENT_COUNT];

        // Opening layout, with lastPositionZ starting at 0: ball rings at z 12 and 24, a first
        // full wall at 36, a ball ring at 48 and a mixed ring at 60.
        for(int i = 0;i<2;i++)
        {
            CreateElement(ElementType.RandomBall, false);
        }

        CreateElement(ElementType.FullBlock,true);

        CreateElement(ElementType.RandomBall, false);

        CreateElement(ElementType.BlockandBall, false);

        // Marking the last ring as mixed makes the first random pick a ball ring.
        lastElementType = ElementType.BlockandBall;

        // With the snake at z 0, the fixed rings already reach 60, past the 36 threshold, so this
        // loop adds rings only when the snake starts further along z.
        while (lastPositionZ - snakeTransform.position.z < frontDistanceToAdd)
        {
            CreateRandomElement();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(TheGame.Instance.CurrentState == GameState.Playing)
        {
            GameObject go = null;
            // Destroy takes effect after the frame's updates, so the child count and indices stay
            // valid while this loop runs.
            int childs = transform.childCount;
            for (int i = 0; i < childs; i++)
            {
                go = transform.GetChild(i).gameObject;
                // With the default backDistanceToClear, anything more than 18 units behind the
                // snake is removed.
                if (go.transform.position.z - snakeTransform.position.z < backDistanceToClear)
                {
                    Destroy(go);
                }
            }

            // At most one ring is added per frame, 12 units beyond the previous one.
            if (lastPositionZ - snakeTransform.position.z < frontDistanceToAdd)
            {
                CreateRandomElement();
            }
        }
    }

    // 随机创建元素
    void CreateRandomElement()
    {
        // After any non-ball ring the next ring is always a ball ring, so walls never come back to
        // back. Only after a ball ring is the kind rolled: 2 in 5 full wall, 2 in 5 mixed, 1 in 5
        // balls.
        ElementType eType = ElementType.RandomBall;
        if(lastElementType != ElementType.RandomBall)
        {
            eType = ElementType.RandomBall;
        }
        else
        {
            int random = Random.Range(0, 5);
            switch (random)
            {
                case 0:
                case 2:
                    eType = ElementType.FullBlock;
                    mContinuousBlock = 0;
                    break;
                case 1:
                case 3:
                    eType = ElementType.BlockandBall;
                    mContinuousBlock++;
                    break;
                case 4:
                    eType = ElementType.RandomBall;
                    break;
                default:
                    break;
            }
        }

        if(eType == ElementType.BlockandBall && mContinuousBlock > 2)
        {
            eType = ElementType.FullBlock;
            mContinuousBlock = 0;
        }

        // Trace from a wall ring: the next ring is balls and the count resets to 0. The next pick
        // sets it to 1, and a full wall rolled there becomes balls. At 2 a full wall may stay, and
        // at 3 one is forced. So a full wall needs at least two ball rings before it, and at most
        // three ball rings come in a row.
        if (lastElementType == ElementType.RandomBall)
        {
            mContinuousCount++;
            if(mContinuousCount > 2)
            {
                mContinuousCount = 0;
                eType = ElementType.FullBlock;
                mContinuousBlock = 0;
            }else if(eType == ElementType.FullBlock && mContinuousCount < 2)
            {
                eType = ElementType.RandomBall;
            }
        }
        else
        {
            mContinuousCount = 0;
        }
        
        lastElementType = eType;

        // create
        CreateElement(eType,false);
    }

    /// <summary>
    /// Builds one ring at a fresh random rotation; isFirst makes every wall score 1 or 2.
    /// </summary>
    void CreateElement(ElementType elementType,bool isFirst)
    {
        // A null entry marks a free slot, which the collision handling below relies on.
        GameObject[] elements = new GameObject[ELEMENT_COUNT];  // present all blocks
        for (int i = 0; i < ELEMENT_COUNT; i++)
        {
            elements[i] = null;
        }

        // The integer overload gives a whole-degree rotation from 0 to 359. Each slot sits 45
        // degrees past the previous one, so the eight slots cover the full circle.
        float randomAngle = Random.Range(0, 360);

        for (int i = 0; i < ELEMENT_COUNT; i++)
        {
            mAllAngles[i] = randomAngle + i * 45;
        }

        lastPositionZ += 12;


        int totalCount = TheGame.Instance.CurrentBalls;

        if (elementType == ElementType.FullBlock)
        {
            mRandomBlockStyle = Random.Range(0, BlockPrefabs.Length);
            // A roll of 1 (one in three) re-rolls the style for every wall in the ring. Otherwise
            // the whole ring shares one style.
            int random = Random.Range(0, 3);

            int maxRange = 80;
            if(isFirst)
            {
                // In the first wall ring the safe-slot branch is skipped, so every slot scores 1
                // or 2.
                maxRange = 2;
            }
            int randomSafeIndex = Random.Range(0, ELEMENT_COUNT);
            for (int i = 0; i < ELEMENT_COUNT; i++)
            {
                int score = 0;

                if(!isFirst) {
                    // 5 plus a draw from 0 to 74, so 5 to 79.
                    score = 5 + Random.Range(0, maxRange - 5);
                    if (randomSafeIndex == i)
                    {
                        // Draws 1 to 15 when the ball count is above 15, else 1 to count + 1. With
                        // 20 balls it is 1 to 15, so nextCreate is 5 to 19, and a nextCreate of 8
                        // gives a score of 1 to 8.
                        int nextCreateBall = 1 + Random.Range(0, totalCount > 15 ? 15 : totalCount + 1);
                        int nextCreate = totalCount - nextCreateBall;
                        // When the leftover is below 15 the safe block scores from 1 up to that
                        // leftover (1 when it is 0 or less); otherwise 1..10.
                        if(nextCreate < 15)
                        {
                            score = 1 + Random.Range(0, (nextCreate > 0 ? nextCreate : 1));
                        }else
                        {
                            score = 1 + Random.Range(0, 10);
                        }
                    }
                }
                else
                {
                    score = 1 + Random.Range(0, maxRange);
                }

                if (random == 1)
                {
                    mRandomBlockStyle = Random.Range(0, BlockPrefabs.Length);
                }
                elements[i] = createBlock(mRandomBlockStyle, lastPositionZ, mAllAngles[i], score);
            }
        }
        else if (elementType == ElementType.BlockandBall)
        {
            mRandomBlockStyle = Random.Range(0, BlockPrefabs.Length);
            int random = Random.Range(0, 3);

            // random count
            int blockCount = 3 + Random.Range(0, 5);
            
            // random index
            for (int i = 0; i < blockCount; i++)
            {
                int index = Random.Range(0, ELEMENT_COUNT);

                if (elements[index] == null)
                {
                    // Scores 1 to 60 on a direct hit, or 5 to 54 when the wall is moved to a free
                    // slot.
                    int score = 1 + Random.Range(0, 60);
                    if (random == 1)
                    {
                        mRandomBlockStyle = Random.Range(0, BlockPrefabs.Length);
                    }
                    elements[index] = createBlock(mRandomBlockStyle, lastPositionZ, mAllAngles[index], score);

                }
                else
                {
                    List<int> spaceIndex = new List<int>();
                    // find index
                    for (int j = 0; j < ELEMENT_COUNT; j++)
                    {
                        if (elements[j] == null)
                        {
                            spaceIndex.Add(j);
                        }
                    }

                    // Never empty here, because at most six slots are filled before any draw.
                    index = spaceIndex[Random.Range(0, spaceIndex.Count)];
                    int score1 = 5 + Random.Range(0, 50);

                    if (random == 1)
                    {
                        mRandomBlockStyle = Random.Range(0, BlockPrefabs.Length);
                    }

                    elements[index] = createBlock(mRandomBlockStyle, lastPositionZ, mAllAngles[index], score1);
                }
            }
            // Each slot still open then holds a ball with a 1 in 5 chance.
            createBalls(elements);
        }
        else if (elementType == ElementType.RandomBall)
        {
            // Places 1 to 4 items. A draw that lands on a free slot becomes a speed-up pickup 1
            // time in 10; a moved one is always a ball.
            int count = 1 + Random.Range(0, 4);

            for (int i = 0; i < count; i++)
            {
                int index = Random.Range(0, ELEMENT_COUNT);
                if (elements[index] == null)
                {
                    int speedup = Random.Range(0, 10);
                    if (speedup == 3)
                    {
                        elements[index] = CreateSpeedUp(lastPositionZ, mAllAngles[index]);
                    }
                    else
                    {
                        elements[index] = createBall(lastPositionZ, mAllAngles[index]);
                    }
                }
                else
                {
                    List<int> spaceIndex = new List<int>();
                    // find index
                    for (int j = 0; j < ELEMENT_COUNT; j++)
                    {
                        if (elements[j] == null)
                        {
                            spaceIndex.Add(j);
                        }
                    }

                    // At most three slots are filled before any draw, so a free slot always
                    // exists.
                    index = spaceIndex[Random.Range(0, spaceIndex.Count)];

                    elements[index] = createBall(lastPositionZ, mAllAngles[index]);
                }
            }
        }
    }

    // 创造花砖
    GameObject createBlock(int blockStyle, float posZ, float rotationZ, int score)
    {
        GameObject go = Instantiate(BlockPrefabs[blockStyle], new Vector3(0, 0, posZ), Quaternion.identity);
        // Parenting is what lets Update find and destroy the object later.
        go.transform.SetParent(transform);
        go.transform.eulerAngles = new Vector3(0, 0, rotationZ);

        Transform child = go.transform.Find("block/CountText");
        var text = child.GetComponent<TMPro.TextMeshPro>();

        child.localEulerAngles = new Vector3(0, 0, -110);

        text.color = new Color(0.078431375f, 0.078431375f, 0.078431375f);
        // The label shows the score in a fixed dark color.
        text.text = score + string.Empty;
        return go;
    }

    // 创造金币
    GameObject createBall(float posZ,float rotationZ)
    {
        GameObject go = Instantiate(BallPrefabs, new Vector3(0, 0, posZ), Quaternion.identity);
        go.transform.SetParent(transform);
        // Balls and speed-ups use the slot angle shifted by mBallAngleOffset.
        go.transform.eulerAngles = new Vector3(0, 0, rotationZ + mBallAngleOffset);

        Transform child = go.transform.Find("ball/CountText");
        var text = child.GetComponent<TMPro.TextMeshPro>();

        // Each ball shows a value from 1 to 5.
        int random = 1 + Random.Range(0, 5);

        text.text = random + string.Empty;
        text.color = new Color(0.078431375f, 0.078431375f, 0.078431375f);

        SetBallMaterial(go);
        return go;
    }

    void SetBallMaterial(GameObject spiralball)
    {
        Transform bt = spiralball.transform.Find("ball");
        MeshRenderer mesh = bt.GetComponent<MeshRenderer>();
        Material[] targetMaterial = new Material[2];
        // The ball mesh gets two materials, one for each ball skin index, in that order.
        targetMaterial[0] = BallMaterials[TheGame.Instance.CurrentBallSkins_1];
        targetMaterial[1] = BallMaterials[TheGame.Instance.CurrentBallSkins_2];
        mesh.materials = targetMaterial;
    }

    GameObject CreateSpeedUp(float posZ, float rotationZ)
    {
        GameObject go = Instantiate(SpeedupPrefabs, new Vector3(0, 0, posZ), Quaternion.identity);
        go.transform.SetParent(transform);
        go.transform.eulerAngles = new Vector3(0, 0, rotationZ + mBallAngleOffset);
        return go;
    }

    void createBalls(GameObject[] elements)
    {
        for (int i = 0; i < ELEMENT_COUNT; i++)
        {
            if (elements[i] == null)
            {
                if(Random.Range(0,5) == 2)
                {
                    elements[i] = createBall(lastPositionZ, mAllAngles[i]);
                }
            }
        }
    }

}
