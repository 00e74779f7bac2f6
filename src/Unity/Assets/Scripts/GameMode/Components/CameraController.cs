/*
 * Parents the camera to one of two mount points and toggles between them: a chase point taken from
 * the jet in Init, or a first-person point set in the Inspector. Init must run before ChangeCam.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField] private Transform firstPersonPosition;

    private Transform cam;
    private Transform chasePosition;

    public bool ToFirst { get; private set; }

    public void Init(Transform cam, PlayerJetController jet)
    {
        this.cam = cam;
        // Falls back to the jet's own transform when the jet has no camera point.
        chasePosition = jet.CamPosition != null ? jet.CamPosition : jet.transform;

        ToFirst = false;
        AttachCamera(chasePosition);
    }

    public void ChangeCam()
    {
        ToFirst = !ToFirst;

        if (ToFirst)
        {
            AttachCamera(firstPersonPosition);
        }
        else
        {
            AttachCamera(chasePosition);
        }
    }

    private void AttachCamera(Transform position)
    {
        cam.parent = position;
        cam.localPosition = Vector3.zero;
        cam.localRotation = Quaternion.identity;
    }
}
