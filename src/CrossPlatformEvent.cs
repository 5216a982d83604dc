/*
 * A one-string UnityEvent that CrossPlatform uses for purchase, restore and item-list results.
 */
using UnityEngine;
using UnityEngine.Events;

public class CrossPlatformEvent : UnityEvent<string>
{

}
