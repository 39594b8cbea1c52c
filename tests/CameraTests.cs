/*
 * Checks that CameraSwitch flips which of the switcher's two cameras is active: with only the home
 * camera on, one call leaves just the main camera on, and a second call turns it off and brings
 * the home camera back.
 */
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
    [Fact]
    public void CameraSwitchShowsTheMainCameraAndBack()
    {
        SetCameraTransform cameras = Make<SetCameraTransform>("CameraSwitch");
        cameras.homeCamera = Make<Camera>("HomeCamera");
        cameras.mainCamera = Make<Camera>("MainCamera");
        cameras.mainCamera.gameObject.SetActive(false);

        cameras.CameraSwitch();
        Assert.True(cameras.mainCamera.isActiveAndEnabled);
        Assert.False(cameras.homeCamera.isActiveAndEnabled);
        cameras.CameraSwitch();
        Assert.True(cameras.homeCamera.isActiveAndEnabled);
        Assert.False(cameras.mainCamera.isActiveAndEnabled);
    }
}
