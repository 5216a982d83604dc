/*
 * Builds an endless track as rings 12 units apart along Z, each with up to eight slots 45 degrees
 * apart holding numbered blocks, numbered balls or speed-ups. Start lays out a fixed opening
 * sequence. While the game is Playing, Update destroys items that have fallen behind
 * snakeTransform and adds at most one ring per frame. CreateRandomElement picks each new ring's
 * kind from the previous kind and two run counters, and CreateElement places the ring's items
 * under this object so the cleanup scan finds them.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class CreateBlockandBall : MonoBehaviour
{

    public GameObject[] BlockPrefabs;
    public GameObject BallPrefabs;

    public GameObject SpeedupPrefabs;

    [Header("被吃的球颜色列表")]
    public Material[] BallMaterials;

    [Header("最后一个圈离蛇头多远时候创建下一个外圈")]
    public float frontDistanceToAdd = 36;

    [Header("距离蛇头多远时候清除外圈")]
    public float backDistanceToClear = -18;

    private Transform snakeTransform;


    /// <summary>
    /// Z of the newest ring. Each CreateElement adds 12 before placing anything, so the first ring
    /// lands at Z 17.
    /// </summary>
    private float lastPositionZ = 5;

    private ElementType lastElementType;

    /// <summary>
    /// Added to the slot angle for balls and speed-ups only, so they sit 67.5 degrees round from
    /// where a block in the same slot would.
    /// </summary>
    private float mBallAngleOffset = 67.5f;


    void Start()
    {



        // Rings are spawned and cleared relative to this transform's Z.
        snakeTransform = GameObject.Find("GameLogic").GetComponent<GameLogic>().transform;


        mAllAngles = new float[ELEMENT_COUNT];

        // The opening sequence calls CreateElement directly, so the run counters used by
        // CreateRandomElement are still zero afterwards.
        for (int i = 0; i < 2; i++)
        {
            CreateElement(ElementType.RandomBall, false);
        }

        // This is the only ring built with isFirst set, so all eight of its blocks show 1 or 2.
        CreateElement(ElementType.FullBlock, true);

        CreateElement(ElementType.RandomBall, false);

        CreateElement(ElementType.BlockandBall, false);

        // Set here because CreateElement does not record the kind. As a result the first random
        // choice follows a block ring and is always RandomBall.
        lastElementType = ElementType.BlockandBall;

        // Keeps adding rings until the newest is frontDistanceToAdd beyond snakeTransform. For
        // example, with the snake at Z 0 the five opening rings reach Z 65, so none are added.
        while (lastPositionZ - snakeTransform.position.z < frontDistanceToAdd)
        {
            CreateRandomElement();
        }
    }



    // Update is called once per frame
    void Update()
    {

        if (TheGame.Instance.CurrentState == GameState.Playing)
        {

            GameObject toDestroy = null;
            // Object.Destroy takes effect only after the current Update loop, so childCount and
            // the child indices stay valid for the whole scan.
            int childCount = transform.childCount;

            for (int i = 0; i < childCount; i++)
            {
                toDestroy = transform.GetChild(i).gameObject;
                if (toDestroy.transform.position.z - snakeTransform.position.z < backDistanceToClear)
                {
                    Destroy(toDestroy);
                }
            }

            if (lastPositionZ - snakeTransform.position.z < frontDistanceToAdd)
            {
                CreateRandomElement();
            }
        }
    }


    /// <summary>
    /// Chooses the next ring kind. After any non-RandomBall ring the next is always RandomBall.
    /// After a RandomBall ring, a roll of 0 to 4 gives FullBlock (1 in 5), BlockandBall (3 in 5) or
    /// RandomBall (1 in 5), and the run rules below can then override it.
    /// </summary>
    void CreateRandomElement()
    {
        ElementType element = ElementType.RandomBall;
        if (lastElementType != ElementType.RandomBall)
        {
            element = ElementType.RandomBall;
        }
        else
        {
            int num = Random.Range(0, 5);

            switch (num)
            {
                case 0:
                    element = ElementType.FullBlock;
                    mContinuousBlock = 0;
                    break;
                case 1:
                case 2:
                case 3:
                    element = ElementType.BlockandBall;
                    mContinuousBlock++;
                    break;
                case 4:
                    element = ElementType.RandomBall;
                    break;

                default:

                    break;
            }
        }

        // mContinuousBlock counts BlockandBall picks since the last FullBlock, and the fifth such
        // pick becomes a FullBlock.
        if (element == ElementType.BlockandBall && mContinuousBlock > 4)
        {
            element = ElementType.FullBlock;
            mContinuousBlock = 0;
        }


        // mContinuousCount counts choices made right after a RandomBall ring. Tracing from a block
        // ring: the next ring is RandomBall with the count at 0. At 1 a rolled FullBlock becomes
        // RandomBall, at 2 FullBlock is allowed, and at 3 FullBlock is forced, so at most three
        // RandomBall rings run together.
        if (lastElementType == ElementType.RandomBall)
        {
            mContinuousCount++;
            if (mContinuousCount > 2)
            {
                mContinuousCount = 0;
                element = ElementType.FullBlock;
                mContinuousBlock = 0;
            }
            else if (element == ElementType.FullBlock && mContinuousCount < 2)
            {
                element = ElementType.RandomBall;
            }
        }
        else
        {
            mContinuousCount = 0;
        }


        lastElementType = element;
        CreateElement(element, false);
    }

    int mContinuousCount;

    int mContinuousBlock;


    /// <summary>
    /// Places one ring 12 units past the previous one, starting from a random whole-degree angle of
    /// 0 to 359 (the integer overload of Range never returns 360). isFirst only matters for
    /// FullBlock.
    /// </summary>
    void CreateElement(ElementType elementType, bool isFirst)
    {

        float angle = Random.Range(0, 360);

        for (int i = 0; i < ELEMENT_COUNT; i++)
        {
            // Eight slots 45 degrees apart cover the full circle; for example, a start of 100
            // gives 100, 145 and so on up to 415.
            mAllAngles[i] = angle + i * 45;
        }

        GameObject[] elements = new GameObject[ELEMENT_COUNT];

        for (int i = 0; i < ELEMENT_COUNT; i++)
        {
            elements[i] = null;
        }


        // Advanced before any item is placed. createBalls reads this field, so it must run after
        // this line.
        lastPositionZ = lastPositionZ + 12;

        int balls = TheGame.Instance.CurrentBalls;


        if (elementType == ElementType.FullBlock)
        {
            // One style serves the whole ring unless mul rolls 1 (1 in 3), in which case every
            // block rerolls its own style.
            mRandomBlockStyle = Random.Range(0, BlockPrefabs.Length);

            int mul = Random.Range(0, 3);

            int maxRandom = 60;
            if (isFirst)
            {
                maxRandom = 2;
            }

            // One random slot per ring gets a low number tied to the current ball count, and the
            // other slots get 5 to 59.
            int randomSafeIndex = Random.Range(0, ELEMENT_COUNT);

            for (int i = 0; i < ELEMENT_COUNT; i++)
            {
                int scoreRandom = 0;

                if (!isFirst)
                {
                    scoreRandom = 5 + Random.Range(0, maxRandom - 5);

                    // When CurrentBalls is 2 or more, the safe slot's number always ends up below
                    // CurrentBalls; when it is 0 or 1, the number is 1.
                    if (randomSafeIndex == i)
                    {
                        // Example: with 20 balls restscore is 1 to 15, so ballScore is 5 to 19;
                        // below 15 the block gets 1 to ballScore (1 when ballScore is 0 or less),
                        // otherwise 1 to 15.
                        int restscore = 1 + Random.Range(0, (balls > 15 ? 15 : balls + 1));
                        int ballScore = balls - restscore;
                        if (ballScore < 15)
                        {
                            scoreRandom = 1 + Random.Range(0, (ballScore > 0 ? ballScore : 1));
                        }
                        else
                        {
                            scoreRandom = 1 + Random.Range(0, 15);
                        }
                    }
                }
                else
                {
                    // First ring only: 1 + Range(0, 2) gives 1 or 2.
                    scoreRandom = 1 + Random.Range(0, maxRandom);
                }

                if (mul == 1)
                {
                    mRandomBlockStyle = Random.Range(0, BlockPrefabs.Length);
                }

                elements[i] = createBlock(mRandomBlockStyle, lastPositionZ, mAllAngles[i], scoreRandom);
            }
        }
        else if (elementType == ElementType.BlockandBall)
        {
            mRandomBlockStyle = Random.Range(0, BlockPrefabs.Length);
            int mul = Random.Range(0, 3);
            // Places 2 to 7 blocks, always fewer than eight, so at least one slot stays empty and
            // the fallback list below is never empty.
            int count = 2 + Random.Range(0, 6);

            for (int i = 0; i < count; i++)
            {

                int index = Random.Range(0, ELEMENT_COUNT);
                if (elements[index] == null)
                {
                    int scoreRandom = 1 + Random.Range(0, 60);
                    if (mul == 1)
                    {
                        mRandomBlockStyle = Random.Range(0, BlockPrefabs.Length);
                    }
                    elements[index] = createBlock(mRandomBlockStyle, lastPositionZ, mAllAngles[index], scoreRandom);
                }
                else
                {
                    // When the picked slot is taken, the block goes to a random empty slot
                    // instead, so each pass places exactly one block. This path scores 1 to 50
                    // rather than 1 to 60.
                    List<int> nullIndexs = new List<int>();
                    for (int j = 0; j < ELEMENT_COUNT; j++)
                    {
                        if (elements[j] == null)
                        {
                            nullIndexs.Add(j);
                        }
                    }

                    index = nullIndexs[Random.Range(0, nullIndexs.Count)];

                    int scoreRandom = 1 + Random.Range(0, 50);
                    if (mul == 1)
                    {
                        mRandomBlockStyle = Random.Range(0, BlockPrefabs.Length);
                    }
                    elements[index] = createBlock(mRandomBlockStyle, lastPositionZ, mAllAngles[index], scoreRandom);
                }
            }

            // Each slot still empty gets a ball at 1 in 5 odds.
            createBalls(elements);
        }
        else if (elementType == ElementType.RandomBall)
        {
            // Places 1 to 4 pickups. A free slot gets a speed-up at 1 in 10 odds and a ball
            // otherwise, while the collision fallback always places a ball.
            int count = 1 + Random.Range(0, 4);

            for (int i = 0; i < count; i++)
            {
                int index = Random.Range(0, ELEMENT_COUNT);
                if (elements[index] == null)
                {
                    int num = Random.Range(0, 10);
                    if (num == 3)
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
                    List<int> nullIndexs = new List<int>();
                    for (int j = 0; j < ELEMENT_COUNT; j++)
                    {
                        if (elements[j] == null)
                        {
                            nullIndexs.Add(j);
                        }
                    }

                    index = nullIndexs[Random.Range(0, nullIndexs.Count)];
                    elements[index] = createBall(lastPositionZ, mAllAngles[index]);
                }
            }
        }
    }



    /// <summary>
    /// Spawns a block at the ring's Z and parents it here so Update can clear it. It then turns the
    /// block about Z to its slot and writes the score into the CountText under its block child.
    /// </summary>
    GameObject createBlock(int blockStyle, float posZ, float rotationZ, int score)
    {
        GameObject block = Instantiate(BlockPrefabs[blockStyle], new Vector3(0f, 0f, posZ), Quaternion.identity);

        block.transform.SetParent(transform);

        block.transform.eulerAngles = new Vector3(0f, 0f, rotationZ);
        Transform child = block.transform.Find("block/CountText");

        TextMeshPro counttext = child.GetComponent<TextMeshPro>();
        counttext.text = score + "";

        // Any nonzero vortex skin turns the number text dark grey.
        if (TheGame.Instance.CurrentVortexSkins != 0)
        {
            counttext.color = new Color(0.07843137f, 0.07843137f, 0.07843137f);
        }

        return block;
    }


    /// <summary>
    /// Works like createBlock, but adds mBallAngleOffset to the angle, shows a random 1 to 5 and
    /// applies the ball materials.
    /// </summary>
    GameObject createBall(float posZ, float rotationZ)
    {
        GameObject ball = Instantiate(BallPrefabs, new Vector3(0f, 0f, posZ), Quaternion.identity);
        ball.transform.SetParent(transform);
        ball.transform.eulerAngles = new Vector3(0f, 0f, rotationZ + mBallAngleOffset);
        Transform child = ball.transform.Find("ball/CountText");
        TextMeshPro counttext = child.GetComponent<TextMeshPro>();
        int score = 1 + Random.Range(0, 5);
        counttext.text = score + "";

        if (TheGame.Instance.CurrentVortexSkins != 0)
        {
            counttext.color = new Color(0.07843137f, 0.07843137f, 0.07843137f);
        }

        SetBallMaterial(ball);

        return ball;
    }

    /// <summary>
    /// Replaces the ball mesh's materials with two entries picked by the two current ball skin
    /// indices, which must both be valid positions in BallMaterials.
    /// </summary>
    void SetBallMaterial(GameObject ball)
    {
        Transform bt = ball.transform.Find("ball");
        MeshRenderer mesh = bt.GetComponent<MeshRenderer>();
        Material[] array = new Material[] {
                      BallMaterials[TheGame.Instance.CurrentBallSkins_1],
                      BallMaterials[TheGame.Instance.CurrentBallSkins_2],
               };

        mesh.materials = array;
    }



    GameObject CreateSpeedUp(float posZ, float rotationZ)
    {
        GameObject speedup = Instantiate(SpeedupPrefabs, new Vector3(0f, 0f, posZ), Quaternion.identity);
        speedup.transform.SetParent(transform);
        speedup.transform.eulerAngles = new Vector3(0f, 0f, rotationZ + mBallAngleOffset);
        return speedup;
    }

    void createBalls(GameObject[] elements)
    {
        for (int i = 0; i < ELEMENT_COUNT; i++)
        {
            if (elements[i] == null)
            {
                int num = Random.Range(0, 5);

                if (num == 2)
                {
                    elements[i] = createBall(lastPositionZ, mAllAngles[i]);
                }
            }
        }
    }

    private const int ELEMENT_COUNT = 8;



    private float[] mAllAngles;




    private int mRandomBlockStyle;






}
