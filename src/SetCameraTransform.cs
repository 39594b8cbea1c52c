/*
 * CameraSwitch activates whichever camera is off, judging only by the home camera: if it is active
 * and enabled, the main camera takes over.
 */
using UnityEngine;

public class SetCameraTransform : MonoBehaviour {

    public Camera homeCamera;
    public Camera mainCamera;
	
    public void CameraSwitch()
    {
        if(homeCamera.isActiveAndEnabled)
        {
            homeCamera.gameObject.SetActive(false);
            mainCamera.gameObject.SetActive(true);
        }
        else
        {
            homeCamera.gameObject.SetActive(true);
            mainCamera.gameObject.SetActive(false);
        }
    }
}
