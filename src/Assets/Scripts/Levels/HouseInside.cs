/*
 * Base for interior levels: its flags are read by IngameUI to configure the HUD and decide the
 * camera setup. On Start it either snaps the camera controller to the start camera or switches the
 * main camera off so the level's own start camera renders, then turns on ambient sound and
 * optionally the main menu. OnDestroy switches the main camera back on when the camera controller
 * was not used.
 */
using UnityEngine;

public class HouseInside : Level
{
    public bool showMainMenu;
    public bool useCameraController = true;
    public bool showProgressBars = true;
    public bool showBackToFarmButton = true;
    public bool showMainMenuButton = true;
    public CameraTarget startCamera;

    protected override void Start()
    {
        base.Start();
        FlurryHandler.LogEvent("enter_house_inside");
        if (this.useCameraController && this.startCamera != null)
        {
            CameraControl.GetInstance().InstantlySetTarget(this.startCamera);
        }
        else
            this.SetMainCameraEnabled(false);
        AtmoSoundPlayer atmoSound = this.GetComponentInChildren<AtmoSoundPlayer>();
        if (atmoSound != null)
            atmoSound.SetActive(true);
        if (!this.showMainMenu)
            return;
        Game.GetMenuController().ShowMainMenu();
    }

    /// <summary>
    /// Closes any popup before leaving for the farm overview; RidingHall overrides this for its own
    /// routing.
    /// </summary>
    public virtual void OnBack()
    {
        MenuController.ClosePopup();
        Game.ShowFarmOverview();
    }

    protected void OnDestroy()
    {
        if (this.useCameraController)
            return;
        this.SetMainCameraEnabled(true);
    }

    /// <summary>
    /// The start camera always receives the opposite state of the main camera, so the two are not
    /// rendering together; the audio listener and GUI layer follow the main camera.
    /// </summary>
    private void SetMainCameraEnabled(bool _enabled)
    {
        if (this.startCamera != null)
            this.startCamera.camera.enabled = !_enabled;
        CameraControl cameraControl = CameraControl.GetInstance();
        if (cameraControl == null)
            return;
        cameraControl.camera.enabled = _enabled;
        cameraControl.GetComponent<AudioListener>().enabled = _enabled;
        cameraControl.GetComponent<GUILayer>().enabled = _enabled;
    }
}
