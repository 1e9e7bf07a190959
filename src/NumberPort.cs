using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// A digit button of RocketCoordinateGame. The ObjectSequence beside it holds the digits 0-9;
/// its door covers the port once its digit is used.
/// </summary>
public class NumberPort : MonoBehaviour
{
    public GameObject door;
    public float doorTime = 0.5f;

    public void setNumber(int number)
    {
        GetComponent<ObjectSequence>().setCurrentChildIndex(number);
    }

    public void openDoor()
    {
        door.SetActive(false);
    }

    // Returns the time the door takes to close, which the game waits before judging.
    public float closeDoor()
    {
        door.SetActive(true);
        return doorTime;
    }
}
