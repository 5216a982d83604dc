// Stand-in for the Unity engine's events (UnityEvent, with the persistent calls a scene wires to a
// method by name) and UI components (Button, Image, Slider), and the base class of UI behaviours.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        readonly List<(Object Target, string Method)> mPersistent = new List<(Object, string)>();

        /// <summary>A call wired as in the scene: the target's method by name, copied with the object.</summary>
        public void AddPersistentListener(Object target, string method) => mPersistent.Add((target, method));

        /// <summary>
        /// A persistent call goes out by SendMessage in this stub, so every MonoBehaviour on the
        /// target's GameObject with that method name runs; Unity calls the method on the target
        /// object alone.
        /// </summary>
        protected void InvokePersistent(object arg)
        {
            foreach (var (target, method) in mPersistent.ToList())
                if (target is Component c && c != null) c.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
                else if (target is GameObject g && g != null) g.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
        }

        internal UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)System.Activator.CreateInstance(GetType());
            foreach (var (target, method) in mPersistent) copy.mPersistent.Add(((Object)EngineHost.Remap(target, map), method));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        event UnityAction mCalls;
        public void AddListener(UnityAction call) => mCalls += call;
        public void RemoveListener(UnityAction call) => mCalls -= call;
        public void Invoke() { InvokePersistent(null); mCalls?.Invoke(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        event UnityAction<T0> mCalls;
        public void AddListener(UnityAction<T0> call) => mCalls += call;
        public void RemoveListener(UnityAction<T0> call) => mCalls -= call;
        public void Invoke(T0 arg0) { InvokePersistent(arg0); mCalls?.Invoke(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Image : EventSystems.UIBehaviour
    {
        public Sprite sprite;
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float maxValue = 1, value;
    }
}
