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
        if (this.useCameraController && (Object) this.startCamera != (Object) null)
        {
            CameraControl instance = CameraControl.GetInstance();
            instance.InstantlySetTarget(this.startCamera);
        }
        else
            this.SetMainCameraEnabled(false);
        AtmoSoundPlayer componentInChildren = this.GetComponentInChildren<AtmoSoundPlayer>();
        if ((Object) componentInChildren != (Object) null)
            componentInChildren.SetActive(true);
        if (!this.showMainMenu)
            return;
        Game.GetMenuController().ShowMainMenu();
    }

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

    private void SetMainCameraEnabled(bool _enabled)
    {
        if ((Object) this.startCamera != (Object) null)
            this.startCamera.camera.enabled = !_enabled;
        CameraControl instance = CameraControl.GetInstance();
        if (!((Object) instance != (Object) null))
            return;
        instance.camera.enabled = _enabled;
        instance.GetComponent<AudioListener>().enabled = _enabled;
        instance.GetComponent<GUILayer>().enabled = _enabled;
    }
}
