using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Shows one of its children and hides the rest. The children are the transform's children
    /// in order unless set in the inspector.
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        public GameObject[] children;
        [SerializeField]
        private int currentIndex;
        private bool initialized;

        public uint CurrentChildIndex
        {
            get { return (uint)currentIndex; }
        }

        public GameObject CurrentChild
        {
            get
            {
                initialize();
                return children[currentIndex];
            }
        }

        void Awake()
        {
            initialize();
        }

        public void setCurrentChildIndex(int index)
        {
            initialize();
            currentIndex = index;
            show();
        }

        // Runs once, at Awake or at the first call before it, so an index set on an inactive
        // prefab or clone is kept.
        private void initialize()
        {
            if (initialized)
                return;
            initialized = true;
            if (children == null || children.Length == 0)
            {
                children = new GameObject[transform.childCount];
                for (int i = 0; i < children.Length; i++)
                    children[i] = transform.GetChild(i).gameObject;
            }
            show();
        }

        private void show()
        {
            for (int i = 0; i < children.Length; i++)
                children[i].SetActive(i == currentIndex);
        }
    }
}
