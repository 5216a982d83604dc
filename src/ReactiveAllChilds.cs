/*
 * Reactivates every direct child and sends each one a named message; DontRequireReceiver lets
 * children without a handler pass silently.
 */
using UnityEngine;

public class ReactiveAllChilds : MonoBehaviour {	

	public void ReActiveAllChilds()
	{
		int childCount = transform.childCount;
		for (int i = 0; i <childCount; i++)
		{
			Transform obj = transform.GetChild (i);
			obj.gameObject.SetActive (true);
			obj.gameObject.SendMessage ("sfsfsd",SendMessageOptions.DontRequireReceiver);
		}
	}
}
