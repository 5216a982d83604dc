/*
 * Keeps this object's y at a fixed offset from Ball's y while leaving its x and z alone. Ball must
 * be set before the first Update.
 */
using UnityEngine;

public class UpdatePositionVByTarget : MonoBehaviour {

    private GameObject ball;
    private float delta;

    public GameObject Ball
    {
        get
        {
            return ball;
        }

        set
        {
            ball = value;
            // For example, with this object at y 5 and the ball at y 2, delta is 3.
            delta = (transform.position - ball.transform.position).y;
        }
    }

    void Update()
    {
        Vector3 vector = transform.position;
        vector.y = ball.transform.position.y + delta;
        transform.position = vector;
    }
}
