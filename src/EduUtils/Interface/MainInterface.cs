using UnityEngine;
using EduUtils.Events;

namespace EduUtils.Interface
{
    /// <summary>
    /// The menu. Nothing here buys the game: ownsGame stays false unless a test sets it.
    /// </summary>
    public class MainInterface : MonoBehaviour
    {
        public static bool ownsGame = false;

        public GameObject buyBox;

        public void showBuyBox(GameObject target, MouseEventType type)
        {
            buyBox.SetActive(true);
        }
    }
}
