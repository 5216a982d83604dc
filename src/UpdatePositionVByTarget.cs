using UnityEngine;

public class UpdatePositionVByTarget : MonoBehaviour {

    private GameObject ball;
    private float detal;

    public GameObject Ball
    {
        get
        {
            return ball;
        }

        // Assigning Ball records the vertical offset, which Update then preserves.
        set
        {
            ball = value;
            detal = (transform.position - ball.transform.position).y;
        }
    }

    /// <summary>
    /// Only Y follows the ball; X and Z stay put. Ball must be set before the first Update.
    /// </summary>
    void Update()
    {
        Vector3 vector = transform.position;
        vector.y = ball.transform.position.y + detal;
        transform.position = vector;
    }
}
