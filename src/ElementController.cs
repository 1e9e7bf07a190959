/*
 * Lets a scene element be picked up and dragged with the mouse in 2D. On press it moves the sprite
 * of the element and of each direct child three sorting layers up, and on release it moves them
 * three layers back down, so the two handlers must run as a pair for each sprite to end on its
 * starting layer. While dragging, and only when mainScript allows clicks, it snaps the scale to
 * unit size, keeps any horizontal mirror, and places the element under the cursor.
 */
using UnityEngine;
using EduUtils.Common;

public class ElementController : MonoBehaviour
{
    /// <summary>
    /// Supplies the canClick flag that OnMouseDrag checks; pressing and releasing ignore it.
    /// </summary>
    public TheIncredibleMachine mainScript;

    private Transform thisTransform;

    private Vector3 mousePos;
	void Start ()
    {
        thisTransform = this.transform;
    }

    void OnMouseDown()
    {
        SpriteRenderer tempSpriteRenderer = null;
        try
        {
            tempSpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        }
        catch
        {
        }
        if (tempSpriteRenderer != null)
        {
            // Only the last character of the layer name is parsed, and the name is rebuilt with
            // the foreground prefix, so foreground1 becomes foreground4; a name that does not end
            // in a digit makes int.Parse throw.
            tempSpriteRenderer.sortingLayerName = "foreground" + (int.Parse(tempSpriteRenderer.sortingLayerName.Substring(tempSpriteRenderer.sortingLayerName.Length - 1, 1)) + 3).ToString();
        }

        if (this.transform.childCount > 0)
        {
            // Only direct children are visited, so deeper descendants keep their sorting layers.
            foreach(Transform child in this.transform)
            {
                SpriteRenderer tempChildSpriteRenderer = null;
                try
                {
                    tempChildSpriteRenderer = child.gameObject.GetComponent<SpriteRenderer>();
                }
                catch
                {

                }
                if (tempChildSpriteRenderer != null)
                {
                    tempChildSpriteRenderer.sortingLayerName = "foreground" + (int.Parse(tempChildSpriteRenderer.sortingLayerName.Substring(tempChildSpriteRenderer.sortingLayerName.Length - 1, 1)) + 3).ToString();
                }
            }
        }

    }


    void OnMouseUp()
    {
        SpriteRenderer tempSpriteRenderer = null;
        try
        {
            tempSpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        }
        catch
        {
        }
        if (tempSpriteRenderer != null)
        {
            // Reverses the +3 from OnMouseDown, so foreground4 goes back to foreground1.
            tempSpriteRenderer.sortingLayerName = "foreground" + (int.Parse(tempSpriteRenderer.sortingLayerName.Substring(tempSpriteRenderer.sortingLayerName.Length - 1, 1)) - 3).ToString();
        }

        if (this.transform.childCount > 0)
        {
            foreach (Transform child in this.transform)
            {
                SpriteRenderer tempChildSpriteRenderer = null;
                try
                {
                    tempChildSpriteRenderer = child.gameObject.GetComponent<SpriteRenderer>();
                }
                catch
                {

                }
                if (tempChildSpriteRenderer != null)
                {
                    tempChildSpriteRenderer.sortingLayerName = "foreground" + (int.Parse(tempChildSpriteRenderer.sortingLayerName.Substring(tempChildSpriteRenderer.sortingLayerName.Length - 1, 1)) - 3).ToString();
                }
            }
        }
    }

    void OnMouseDrag()
    {
        if(this.mainScript.canClick == false)
        {
            return;
        }

        // A negative x scale marks a mirrored element; the snap keeps the mirror and resets any
        // other scaling to 1.
        if(this.thisTransform.localScale.x >= 0)
        {
            if(this.thisTransform.localScale != Vector3.one)
            {
                this.thisTransform.localScale = Vector3.one;
            }
        }
        else
        {
            Vector3 vec = new Vector3(-1f, 1f, 1f);
            if(this.thisTransform.localScale != vec)
            {
                this.thisTransform.localScale = vec;
            }
        }

        mousePos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
        // The depth is cleared so the element stays on the z = 0 plane and does not take the depth
        // returned by the camera conversion.
        mousePos.z = 0;
        this.thisTransform.position = mousePos;
    }
}
