// Stand-ins for UnityEngine.Events, UnityEngine.UI, UnityEngine.AI, UnityEngine.Serialization and
// TextMeshPro: the members the scripts call.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction _listeners;

        public void AddListener(UnityAction call) => _listeners += call;
        public void Invoke() => _listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new();
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight to its destination at its speed; velocity is what it moved.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        public Vector3 velocity { get; private set; }
        // The agent's own position, which it writes to the transform each frame, as Unity's agent does.
        private Vector3 _position;

        private void Awake() => destination = _position = transform.position;

        public bool Warp(Vector3 position)
        {
            transform.position = _position = position;
            return true;
        }

        private void Update()
        {
            var toGo = destination - _position;
            var step = Math.Min(toGo.magnitude, speed * Time.deltaTime);
            var move = toGo.normalized * step;
            transform.position = _position += move;
            velocity = move / Time.deltaTime;
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
