// Stand-in for the Java class com.unity3d.player.UnityPlayer on the phone: the game's current
// activity, and UnitySendMessage, which delivers a message to a scene object on the next frame.
using UnityEngine;

namespace Android
{
    public class UnityPlayer
    {
        public static GameActivity currentActivity = new GameActivity();

        public static void UnitySendMessage(string objectName, string method, string message)
        {
            EngineHost.Post(() =>
            {
                GameObject target = GameObject.Find(objectName);
                if (target == null) Debug.Log("UnitySendMessage: object " + objectName + " not found");
                else target.SendMessage(method, message);
            });
        }
    }
}
