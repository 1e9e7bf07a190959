/*
 * Reloads the current scene when this object is clicked, ignoring clicks while Navigator is still
 * loading.
 */
using EduUtils.Events;
using EduUtils.Interface.Navigation;
using UnityEngine;

public class PuzzleReloadButton : MonoBehaviour
{

    private bool canClick = true;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += doReloadGame;
    }

    private void doReloadGame(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.Click && canClick && !Navigator.getInstance().isLoading)
        {
            // Cleared before loading so later clicks cannot start another reload.
            canClick = false;
            Navigator.getInstance().LoadLevel(Navigator.getInstance().currentScene);
        }
    }
}
