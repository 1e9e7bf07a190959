using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Interface
{
    /// <summary>
    /// Raises TweenEventTarget when an animation event calls TweenEvent.
    /// </summary>
    public class TweenCallbackHelper : MonoBehaviour
    {
        public event UnityAction<TweenCallbackHelper> TweenEventTarget;

        public void TweenEvent()
        {
            if (TweenEventTarget != null)
                TweenEventTarget(this);
        }
    }
}
