/*
 * Raises OnGameover each time a collider tagged "ball" enters this trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class CheckIsGameOver : MonoBehaviour {

	public UnityEvent OnGameover;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag ("ball")) {
			OnGameover.Invoke ();	
		}
	}
}
