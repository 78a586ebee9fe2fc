/*
 * Drives one minigame selection button. Start turns off zoom swiping until OnDestroy turns it back
 * on, looks up the current horse's MinigameInfo, and gets the matching variation from the stable's
 * stroke prefab. Each frame the button is disabled while the player's XP is below the variation's
 * requirement, and the progress bar is hidden. It is also disabled while the info's cooldown is
 * running, with the bar shown.
 */
using UnityEngine;
public class MinigameButton : MonoBehaviour
{
	public MinigameType minigameType;
	
	UIButton ui_button;
	MinigameInfo minigameInfo;
	UIProgressBar bar;
	MinigameVariation variation;
	protected void Start()
	{
		SwipeBehaviorZoomTo.isEnabled = false;
		
		ui_button = GetComponent<UIButton>();
		Horse horse = HorseManager.GetHorse();
		minigameInfo = MinigameInfo.GetMinigameInfo(minigameType, horse);
		bar = GetComponentInChildren<UIProgressBar>();
		
		Stable stable = Game.level.GetComponent<Stable>();
		StrokeMinigame stroke = stable.strokePrefab.GetComponent<StrokeMinigame>();
		variation = stroke.GetVariation(minigameType);
		
	}
	protected void OnDestroy()
	{
		SwipeBehaviorZoomTo.isEnabled = true;
	}
	protected void Update()
	{
		if(!HasEnoughXP())
		{
			ui_button.SetState(ButtonState.disabled);
			if(bar != null)
			{
				Utils.SetActiveRecursively(bar.gameObject, false);
			}
			return;
		}

		if(minigameInfo.cooldownSeconds > 0)
		{
			ui_button.SetState(ButtonState.disabled);
			
			if(bar != null)
			{
				UpdateCooldownBar();
				Utils.SetActiveRecursively(bar.gameObject, true);
			}
			
		}
		else
		{
			
			if(ui_button.GetState() == ButtonState.disabled){
				ui_button.SetState(ButtonState.normal);
			}
			
			if(bar != null){
				Utils.SetActiveRecursively(bar.gameObject, false);
			}
			// Clears any negative cooldown left after it ran out.
			minigameInfo.cooldownSeconds = 0;
		}
		
	}
	void UpdateCooldownBar()
	{
		// Fill is the fraction of the cooldown still left, e.g. 30 of 60 seconds gives 0.5.
		bar.fill = minigameInfo.cooldownSeconds / variation.cooldownSeconds;
	}
	bool HasEnoughXP()
	{
		int playerXp = Game.GetSaveData().GetXp();
		
		// A missing variation counts as not enough XP, so the button stays disabled.
		if(variation == null)
		{
			Debug.LogError("cannot get required xp because the variation does not exist for minigametype: " + minigameType);
			return false;
		}
		
		return playerXp >= variation.requiredXP;
	}
	
}
