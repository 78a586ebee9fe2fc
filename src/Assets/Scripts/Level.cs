using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Level : MonoBehaviour
{
    public bool loadMainSceneAtStart = true;

    [HideInInspector]
    public CustomRenderSettings renderSettings = new CustomRenderSettings();

    private FullscreenRect fade;
    private float fadeTime = 1.3f;
    protected bool fadeFromBlackComplete = false;

    protected void Awake()
    {
        if (loadMainSceneAtStart)
        {
            CheckMainScene();
        }
    }

    private void CheckMainScene()
    {
        Game game = (Game)FindObjectOfType(typeof(Game));
        if (game == null)
        {
            // This level is deactivated so it does nothing until the non-additive load of "_main"
            // replaces the scene.
            Utils.SetActiveRecursively(gameObject, false);

            // Game was not loaded because you opened a level directly so we load the main level and ignore this level as soon as possible
            Application.LoadLevel("_main");

            // this will pass into this script again before the _main scene is even closed... so we need proper waiting here...
        }
    }

    protected virtual void Start()
    {
        // Registering here lets Game.LoadLevel destroy this object on the next level change.
        Game.level = this;

        renderSettings.Apply();

        fade = Game.GetMenuController().GetComponentInChildren<FullscreenRect>();

        StartCoroutine(FadeFromBlack());
    }

    protected IEnumerator FadeFromBlack()
    {
        float opacity = 1;

        while (opacity > 0.0f)
        {
            // Example: with fadeTime 1.3 at 60 fps, each frame removes about 0.0128, so the fade
            // lasts roughly 78 frames.
            opacity -= Time.deltaTime / fadeTime;
            SetFadeAlpha(opacity);

            yield return new WaitForSeconds(0.001f);
        }

        SetFadeAlpha(0);

        fadeFromBlackComplete = true;
    }

    protected void SetFadeAlpha(float _alpha)
    {
        // Alpha is mapped to a byte, e.g. 0.5 gives 127.
        fade.color.a = (byte)(255 * Mathf.Clamp01(_alpha));
    }
}
