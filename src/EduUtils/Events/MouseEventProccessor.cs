/*
 * Runs one persistent per-frame poller that finds the 2D collider under the pointer and forwards
 * events to the MouseEventSystem on that collider's object.
 */
using EduUtils.Common;
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Reads the pointer each frame and raises CLICK (press and release over the same object)
    /// and, with captureMouseMouveEvents, ENTER on the MouseEventSystem under it.
    /// </summary>
    public class MouseEventProccessor : MonoBehaviour
    {
        private static MouseEventProccessor instance;

        public bool captureMouseMouveEvents;
        private GameObject pressed;
        private GameObject hovered;

        public static MouseEventProccessor Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("MouseEventProccessor");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MouseEventProccessor>();
                }
                return instance;
            }
        }

        void Update()
        {
            // Does nothing until an EDUCam exists. EDUCam.Instance adds one to the main camera
            // when there is a main camera.
            EDUCam cam = EDUCam.Instance;
            if (cam == null)
                return;
            // OverlapPoint returns a single collider, so where colliders overlap only that one's
            // object is considered.
            Collider2D hit = Physics2D.OverlapPoint(cam.attachedCamera.ScreenToWorldPoint(Input.mousePosition));
            GameObject over = hit != null ? hit.gameObject : null;

            // The press target is kept until release. Releasing over a different object, or over
            // nothing, clears it without a click.
            if (Input.GetMouseButtonDown(0))
                pressed = over;
            if (Input.GetMouseButtonUp(0))
            {
                if (over != null && over == pressed)
                    dispatch(over, MouseEventType.CLICK);
                pressed = null;
            }
            // ENTER fires only when the pointer moves onto a different object. hovered is updated
            // every frame, so leaving to empty space and coming back fires ENTER again.
            if (captureMouseMouveEvents && over != null && over != hovered)
                dispatch(over, MouseEventType.ENTER);
            hovered = over;
        }

        private static void dispatch(GameObject target, MouseEventType type)
        {
            MouseEventSystem system = target.GetComponent<MouseEventSystem>();
            if (system != null)
                system.dispatchMouseEvent(type);
        }
    }
}
