using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// The lives left are the life icons still shown.
    /// </summary>
    public class LifeHUD : MonoBehaviour
    {
        public GameObject[] lifes;

        // Hides the last icon shown and returns how many are left; 0 stays 0.
        public int decreaseLifes()
        {
            int left = 0;
            foreach (GameObject life in lifes)
            {
                if (life.activeSelf)
                    left++;
            }
            if (left > 0)
            {
                left--;
                lifes[left].SetActive(false);
            }
            return left;
        }
    }
}
