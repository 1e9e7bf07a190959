/*
 * Stores a picture's side and bad flags and its original parent and position.
 */
using UnityEngine;

public class PictureController : MonoBehaviour
{

    public bool isSidePicture;
    public bool isBadPicture;

    public Transform originalParent;

    public Vector3 originalPosition = Vector3.zero;
}
