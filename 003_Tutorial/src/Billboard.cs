/*
 * Turns this object to face the same way as a camera, matching the camera's up. SetLookAtCamera
 * sets the camera. If none is set by Start, the linked CameraLinker's camera is used, or
 * Camera.main when no linker is assigned. Update re-aims the object every frame.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class Billboard : MonoBehaviour
{
    [OptionalProperty]
    [SerializeField]
    private CameraLinker cameraLinker;

    private Transform lookAtCameraTransform;

    public void SetLookAtCamera(Camera cam)
    {
        if (cam)
        {
            this.lookAtCameraTransform = cam.transform;
        }
    }

    private void Start()
    {
        if (!this.lookAtCameraTransform)
        {
            if (this.cameraLinker)
            {
                if (this.cameraLinker.Camera)
                {
                    this.lookAtCameraTransform = this.cameraLinker.Camera.transform;
                }
            }
            else if (Camera.main)
            {
                this.lookAtCameraTransform = Camera.main.transform;
            }
        }
    }

    private void Update()
    {
        if (this.lookAtCameraTransform)
        {
            // Aims along the camera's forward rather than at its position, so the object's forward
            // and up match the camera's.
            this.transform.LookAt(this.transform.position + this.lookAtCameraTransform.forward, this.lookAtCameraTransform.up);
        }
    }
}
