/*
 * Builds the stable scene. Start makes three boxes, puts each slot's horse into its box, and shows
 * a first-visit popup once. Each frame, when the camera targets a box, that horse is selected.
 * Once the camera arrives with no popup open and no minigame running, the minigame selection popup
 * opens. Picking a minigame creates a StrokeMinigame in the current box. StopStroking removes it
 * and either starts a follow-up minigame a second later or turns the box colliders back on.
 */
using UnityEngine;
using System.Collections;

public class Stable : HouseInside
{
	public GameObject strokePrefab;
	
	public GameObject boxPrefab;
	StrokeMinigame strokeGame;
	GameObject[] boxes;
	
	CameraTarget lastCamTarget;
	
	static int maxBoxes = 3;
	
	GameObject currentBox;
	
	protected override void Start()
	{
		base.Start();

		FlurryHandler.LogEvent("enter_stable");
		
		boxes = new GameObject[maxBoxes];
		GameObject dynamicWorld = transform.Find("world_dynamic").gameObject;
		for (int i = 0; i < boxes.Length; i++)
		{
			GameObject box = (GameObject)Instantiate(boxPrefab);
			boxes[i] = box;
			// Update reads the last character of this name as the slot index, so it only works for
			// single-digit indices.
			box.name = "box_" + i;
			Vector3 pos = Vector3.zero;
			// Boxes sit at z = 5, 0 and -5 for i = 0, 1, 2.
			pos.z = (1-i)*5;
			box.transform.position = pos;
			box.transform.parent = dynamicWorld.transform;
		}
		
		{
			for (int i = 0; i < boxes.Length; i++)
			{
				HorsePrefab prefab = HorseManager.GetHorsePrefabForSlot(i);
				if (prefab != null)
				{
					HorsePrefab horse = (HorsePrefab)Instantiate(prefab);
					horse.transform.parent = boxes[i].transform;
					horse.transform.localPosition = Vector3.zero;

					AnimationQueue queue = horse.horseStable.GetComponent<AnimationQueue>();
					queue.QueueAnimationSet("idle");

					string animName = horse.horseStable.animation.clip.name;
					AnimationState anim = horse.horseStable.animation[animName];
					// Offsets each horse's idle clip so the horses do not move in step; with three
					// boxes, box 1 starts a third of the way into the clip.
					anim.time = (anim.length * i) / boxes.Length;

					// Only the stable model is kept; the riding model is removed.
					Destroy(horse.horseRide.gameObject);
				}
				else
				{
					// For an empty slot, the object holding the box's collider is deactivated.
					BoxCollider coll = boxes[i].GetComponentInChildren<BoxCollider>();
					coll.gameObject.SetActive(false);
				}
			}
		}

		if(! Game.GetSaveData().hasSeenStable)
		{
			InfoTextPopup p = InfoTextPopup.ShowPopup();
			p.Setup(Portrait.Stable, "NPC_FirstVisitStable");
			// Set right away so the first-visit popup appears only once.
			Game.GetSaveData().hasSeenStable = true;
		}
	}
	protected void Update()
	{
		CameraControl control = CameraControl.GetInstance();
		GameObject camTarget = control.currentTarget.gameObject;
		// Reacts only when the camera moves to a different object whose name contains "box_".
		if(currentBox != camTarget && camTarget.name.IndexOf("box_") != -1 )
		{
			string numberString = camTarget.name.Substring(camTarget.name.Length-1);
			int boxNum = int.Parse(numberString);
			
			Debug.Log("selecting box: " + boxNum);

			HorseManager.SelectHorse(boxNum);

			currentBox = camTarget;
		}
		
		if(currentBox != null)
		{
			CameraTarget target = currentBox.GetComponent<CameraTarget>();
			// The selection popup opens only once the camera has arrived, no popup is open and no
			// minigame is running.
			if(control.IsAtTarget(target) && Game.GetMenuController().GetPopup() == null && strokeGame == null)
			{
				Debug.Log("is at target: " + target);
				ShowStrokeGamePopup();
			}
		}
		
	}
	public override void OnBack()
	{
		// With a popup open, Back closes it, restores the colliders and sends the camera back to
		// the start view.
		if(Game.GetMenuController().GetPopup() != null){
			MenuController.ClosePopup();
			
			SetCollidersEnabled(true);
			
			CameraControl control = CameraControl.GetInstance();
			control.UseTempTargetNow();
			control.SetTarget(startCamera.gameObject);
			return;	
		}
		if (strokeGame == null)
		{
			Game.ShowFarmOverview();
		}
		else
		{
			// Back during a minigame ends it without starting its follow-up.
			StopStroking(true);
		}				
	}
	
	void ShowStrokeGamePopup()
	{	
		// does this place have a horse?
		HorsePrefab prefab = currentBox.transform.GetComponentInChildren<HorsePrefab>();
		if(prefab == null){
			Debug.LogWarning("box is empty, cannot show stroke game popup here");
			return;
		}
		
		GameObject camFocus = CameraControl.GetInstance().currentTarget.gameObject;
		// Opens the popup only while the camera is still focused on this box.
		if (camFocus ==  currentBox.gameObject)
		{
			Game.GetMenuController().ShowPopup(PopupType.MinigameSelection, PopupBehavior.ReopenIfAlreadyPresent);
			// Colliders stay off while choosing; OnBack or StopStroking turns them back on.
			SetCollidersEnabled(false);
		}
	}
	
	
	void StartStroking(MinigameType _gameType)
	{
		GameObject obj = (GameObject) Instantiate(strokePrefab);
		strokeGame = obj.GetComponent<StrokeMinigame>();
		strokeGame.transform.parent = currentBox.transform;	
		strokeGame.transform.localPosition = Vector3.zero;
		HorsePrefab horsePrefab = currentBox.GetComponentInChildren<HorsePrefab>();
		strokeGame.SetGameType(_gameType, horsePrefab, currentBox);
	}
	
	IEnumerator StartStrokingDelayed(MinigameType _minigameType)
	{
		yield return new WaitForSeconds(1); // give the camera some time to go to the stroke target position
		StartStroking(_minigameType);
	}
	
	void SetCollidersEnabled(bool _enabled)
	{
		for (int i = 0; i < boxes.Length; i++)
		{
			// we need to set inactive boxes. otherwise the grooming tools cannot be pressed (even though they are not in the active box)
			BoxCollider[] cols = boxes[i].GetComponentsInChildren<BoxCollider>(true);
			for (int j = 0; j < cols.Length; j++)
			{
				cols[j].enabled = _enabled;
			}
		}
	}
	public void StopStroking()
	{
		StopStroking(false);
	}
	public void StopStroking(bool _ignoreFollowUp)
	{		
		bool isFollowUp = false;
		if(strokeGame != null && !_ignoreFollowUp){
			// Read before the minigame object is destroyed below.
			isFollowUp = strokeGame.currentVariation.followUp;
		}
		
		
		if(lastCamTarget != null)
		{
			CameraControl control = CameraControl.GetInstance();
			control.UseTempTargetNow();
			// During a follow-up the camera stays put and lastCamTarget is kept, so the last
			// minigame in the chain returns the camera there.
			if(!isFollowUp){
				control.SetTarget(lastCamTarget.gameObject);
				lastCamTarget = null;
			}
		}
		
		if (strokeGame != null)
		{
			// The follow-up type must be read before DestroyImmediate removes the component.
			MinigameType newType = strokeGame.currentVariation.followUpType;
			DestroyImmediate(strokeGame.gameObject, true);
			strokeGame = null;
			
			if(isFollowUp)
				StartCoroutine(StartStrokingDelayed(newType));
			else
				SetCollidersEnabled(true);
		}
	}
	
	public void OnStartStroking(EventInfo _info)
	{
		MinigameButton button = _info.caller.GetComponent<MinigameButton>();
	
		// Remembered so StopStroking can send the camera back here.
		lastCamTarget = CameraControl.GetInstance().currentTarget;
		MenuController.ClosePopup();	
		StartStroking(button.minigameType);
	}
	
	public GameObject[] GetBoxes()
	{
		return boxes;
	}
	

}
