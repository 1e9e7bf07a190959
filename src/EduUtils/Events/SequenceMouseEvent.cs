using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    /// <summary>
    /// Relays this object's mouse events with the ObjectSequence beside it as the target.
    /// </summary>
    public class SequenceMouseEvent : MonoBehaviour
    {
        public event UnityAction<ObjectSequence, MouseEventType> MouseEvent;

        void Awake()
        {
            gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += relay;
        }

        private void relay(GameObject target, MouseEventType type)
        {
            if (MouseEvent != null)
                MouseEvent(GetComponent<ObjectSequence>(), type);
        }
    }
}
