using UnityEngine;
/// <summary>
/// Start assumes a StrokeMinigame is in the scene and SetGameType has already set its
/// currentVariation, or the texture lookup throws.
/// </summary>
public class InfoImagePopup : MonoBehaviour
{
	public GUITexture image;

	private StrokeMinigame strokeGame;
	
	protected void Start ()
	{
		// find the stroke game behaviour
		strokeGame = (StrokeMinigame)FindObjectOfType(typeof(StrokeMinigame));
		
		image.texture = strokeGame.currentVariation.infoImage;
		
		// as explained below, we need to disable the game behaviour
		strokeGame.enabled = false;
	}

	public void OnCloseSelf (EventInfo _info)
	{
		// we need to re-enable the behaviour BEFORE closing the popup
		// because opening the popup disables it, and if we close the popup instead of OnDestroy BEFORE we re-enable it,
		// it stays disabled
		strokeGame.enabled = true;
		
		MenuController.ClosePopup();
		
	}
}
