/*
 * On a collision with an object tagged "Element", sends that object a named message, allowing it
 * to have no receiver.
 */
using UnityEngine;

public class RecycleElementIfCollider : MonoBehaviour {

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.CompareTag ("Element")) {
			collision.gameObject.SendMessage ("sdfg4", SendMessageOptions.DontRequireReceiver);
		}
	}
}
