using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    /// <summary>
    /// Receives the pointer events the MouseEventProccessor finds on this object.
    /// </summary>
    public class MouseEventSystem : MonoBehaviour
    {
        public event UnityAction<GameObject, MouseEventType> MouseEvent;

        void Awake()
        {
            _ = MouseEventProccessor.Instance;
        }

        internal void dispatchMouseEvent(MouseEventType type)
        {
            if (MouseEvent != null)
                MouseEvent(gameObject, type);
        }
    }
}
