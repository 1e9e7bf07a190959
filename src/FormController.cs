/*
 * Shows the highlight object while the pointer hovers over this object's collider and hides it on
 * exit.
 */
using UnityEngine;

public class FormController : MonoBehaviour
{
    public GameObject highlight;

    private void OnMouseEnter()
    {
        highlight.SetActive(true);
    }

    private void OnMouseExit()
    {
        highlight.SetActive(false);
    }
}
