using UnityEngine;
using EduUtils.Interface.Navigation;

namespace EduUtils.GameUtil
{
    public enum MISSION_COMPLETE
    {
        MISSION_COMPLETE,
        MISSION_FAILED
    }

    /// <summary>
    /// Base of the games' managers. die ends the game (1 won, 0 lost) and goes back to the menu;
    /// it returns normally.
    /// </summary>
    public class MainGameScript : MonoBehaviour
    {
        public void die(int result)
        {
            Debug.Log(result == 1 ? "game over: won" : "game over: lost");
            Navigator.getInstance().LoadLevel("Interface");
        }

        public void die(MISSION_COMPLETE result)
        {
            die(result == MISSION_COMPLETE.MISSION_COMPLETE ? 1 : 0);
        }
    }
}
