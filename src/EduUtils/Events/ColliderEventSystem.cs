/*
 * Forwards Unity's 2D trigger-enter and collision-enter callbacks on its object as C# events that
 * carry this component and the other collider.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    public class ColliderEventSystem : MonoBehaviour
    {
        public event UnityAction<ColliderEventSystem, Collider2D> TriggerEntered;
        public event UnityAction<ColliderEventSystem, Collider2D> ColliderEntered;

        void OnTriggerEnter2D(Collider2D other)
        {
            if (TriggerEntered != null)
                TriggerEntered(this, other);
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            // Only the other collider is passed on; the collision's contact data is dropped.
            if (ColliderEntered != null)
                ColliderEntered(this, collision.collider);
        }
    }
}
