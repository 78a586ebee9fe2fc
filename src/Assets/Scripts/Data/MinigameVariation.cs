/*
 * Serializable settings for one minigame variant: input sensitivity, XP requirement and rewards,
 * cooldown, visuals, animation and sound. It also holds an optional follow-up type, which Stable
 * starts after this one ends.
 */
using UnityEngine;


[System.Serializable()]
public class MinigameVariation
{
	public string name;
	public MinigameType minigameType;

	public float moveSensX = 1;
	public float moveSensY = 1;
	public ParticleSystem strokeEffect;
	
	public int requiredXP;
	public int rewardXP;
	public int rewardEnergy;
	
	public float cooldownSeconds;
	public float maxStroke = 4;
	public UIElement brushImage;
	public CameraTarget cameraTarget;
	public BoxCollider[] hitboxes;
	public bool showInfoTextPopup = true;
	public Texture2D infoImage;
	
	public GameObject fingerFollowingModel;
	
	public string staticModelName;
	public AnimationClip staticAni;
	public bool reverseAni;
	public string horseAnimSetName;
	
	// horse follow up
	public bool followUp;
	public MinigameType followUpType;
	
	
	public AudioClip sound;
	public bool stopSoundOnFingerHalt;
	
	public bool scratchFeetHack;
}
