using UnityEngine;

namespace EduUtils.Common
{
    /// <summary>
    /// The camera the library reads the pointer through. Without one in the scene, the first use
    /// puts one on the main camera.
    /// </summary>
    public class EDUCam : MonoBehaviour
    {
        private static EDUCam instance;

        public Camera attachedCamera;

        public static EDUCam Instance
        {
            get
            {
                if (instance == null && Camera.main != null)
                    Camera.main.gameObject.AddComponent<EDUCam>();
                return instance;
            }
        }

        public Vector3 mousePosition
        {
            get { return Input.mousePosition; }
        }

        void Awake()
        {
            instance = this;
            if (attachedCamera == null)
                attachedCamera = GetComponent<Camera>() != null ? GetComponent<Camera>() : Camera.main;
        }
    }
}
