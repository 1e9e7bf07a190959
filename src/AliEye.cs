using UnityEngine;
using EduUtils.Common;
using EduUtils.Interface;
using EduUtils.Interface.Events;
using static EduUtils.Interface.Events.NavigationEventParams;

public class AliEye : MonoBehaviour {

    /*
     * this is the part that rotates
     */
    public Transform[] rotatingPart;

    /*
     * those are the parts that don't
     */
    public Transform[] staticParts;

    // Update is called once per frame
    void Update() {
        // z is zeroed so LookAt2D turns the eye within the 2D plane.
        Vector3 mousePos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(EDUCam.Instance.mousePosition);
        mousePos.z = 0.0f;
        rotatingPart[0].LookAt2D(mousePos);
        // The second eye copies the first instead of aiming on its own, so both point the same
        // way.
        rotatingPart[1].eulerAngles = rotatingPart[0].eulerAngles;
        foreach (Transform t in staticParts) {
            // The static parts are set back to zero rotation every frame.
            t.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }
}
