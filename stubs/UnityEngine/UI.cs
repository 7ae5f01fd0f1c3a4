// Stand-in for Unity's UI and events: Graphic (color, rectTransform), Text, Image, Button with its
// onClick UnityEvent. A copied UnityEvent calls the copies of the components it called.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }

        /// <summary>
        /// Listeners added with AddListener carry into the copy, retargeted through map; Unity's
        /// Instantiate copies only persistent listeners, not runtime ones.
        /// </summary>
        internal UnityEvent Copy(Func<object, object> map)
        {
            var copy = new UnityEvent();
            foreach (UnityAction call in calls)
            {
                object target = map(call.Target);
                copy.calls.Add(target == call.Target ? call : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
