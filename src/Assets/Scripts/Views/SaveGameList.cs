using UnityEngine;
using System.Collections;

public class SaveGameList : MonoBehaviour
{
	public SaveGameSlot[] slots;

	public SaveGameSlot markedForDeletion;
	public UIElement confirmDeletePopup;
	
	/// <summary>
	/// Awake pushes the panel 1000 off to the side and Start moves it back; both offsets must stay
	/// equal.
	/// </summary>
	public void Awake()
	{
		// hide
		GetComponent<UIElement>().position.x += 1000;	
	}
	public IEnumerator Start()
	{
		// do some stuff in start so that we can see the panel sliding in
		yield return null;
		
		FindEmptySlots();	
		
		// show
		GetComponent<UIElement>().position.x -= 1000;
		
		Utils.SetActiveRecursively(confirmDeletePopup.gameObject, false);
	}
	
	/// <summary>
	/// Re-reads every slot's isEmpty from disk, so it is also used to refresh after a delete.
	/// </summary>
	void FindEmptySlots()
	{
		// count filled slots
		int numFilledSlots = 0;
		foreach (SaveGameSlot slot in slots)
		{
			slot.isEmpty = !SaveGameManager.DoesFileExist(slot.fileName);
			if(!slot.isEmpty)
				numFilledSlots++;
		}
		
		// automatically create a new game if no savegame exists
		if(numFilledSlots == 0)
		{
			// With no saves at all, a new game starts in the first slot and the list is never
			// shown; slots must not be empty.
			CreateNewGame(slots[0]);
		}
		else
		{
			BuildList();
		}
	}
	
	void BuildList()
	{
		foreach (SaveGameSlot slot in slots)
		{
			Utils.SetActiveRecursively(slot.deleteButton.gameObject, !slot.isEmpty);		

			Utils.SetActiveRecursively(slot.stars.transform.parent.gameObject, !slot.isEmpty);		
			
			UITextField tf = slot.button.gameObject.GetComponentInChildren<UITextField>();
			if (slot.isEmpty)
			{
				tf.SetLocalizedText("SAVESLOT_EMPTY");
				slot.name = string.Empty;
			}
			else
			{
				SaveData loadData = (SaveData) SaveGameManager.LoadSaveGame(slot.fileName, typeof(SaveData));
				if (loadData == null)
				{
					Debug.LogError("savegame seems to be corrupted: " + slot.fileName);
					// An unreadable save is shown as empty, so selecting it starts a new game in
					// that slot.
					slot.isEmpty = true;
					tf.SetLocalizedText("SAVESLOT_EMPTY");
					slot.name = string.Empty;
					slot.stars.SetText("0");
				}
				else
				{
					tf.SetText(loadData.name);
					slot.name = loadData.name;
					// The stars label shows the level derived from the saved XP.
					int level = XP.GetLevelFromXp(loadData.GetXp());
					slot.stars.SetText(level.ToString());	
				}

			}
			
		}
	}
	
	void CreateNewGame(SaveGameSlot _slot)
	{
		print("create new game: " + _slot.fileName);
		Game.CreateNewSaveGame(_slot);
		
		MenuController.ClosePopup();
		Game.StartPlaying();
		
		Game.OnNewGameStarted();
	}
		
	public void OnSlotSelected(EventInfo _info)
	{
		print("selected slot: " + _info);
		UIButton button = _info.caller.gameObject.GetComponent<UIButton>();
		for (int i = 0; i < slots.Length; i++)
		{
			// Matched by button reference; a click on an unknown button does nothing.
			if(slots[i].button == button)
			{
				SelectSlot(slots[i]);
				break;
			}
		}
	}
	
	void SelectSlot(SaveGameSlot _slot)
	{
		string fileName = _slot.fileName;
		if (_slot.isEmpty)
		{
			// start game automatically
			CreateNewGame(_slot);
		}
		else
		{
			print("load savegame: " + fileName);
			Game.LoadSaveGame(fileName);
	
			MenuController.ClosePopup();			
		}
	}
	
	public void OnDeleteSavegame(EventInfo _info)
	{
		UIButton button = _info.caller.gameObject.GetComponent<UIButton>();
		for (int i = 0; i < slots.Length; i++)
		{
			if(slots[i].deleteButton == button)
			{
				// Remembered so the yes handler knows which file to delete.
				markedForDeletion = slots[i];	
				break;
			}
		}
		
		ConfirmDelete();
	}
	
	
	void ConfirmDelete()
	{
		Utils.SetActiveRecursively(confirmDeletePopup.gameObject, true);		
		UITextField tf = confirmDeletePopup.gameObject.GetComponentInChildren<UITextField>();
		tf.SetLocalizedText("CONFIRM_DELETE");
		
		// Handlers are bound by method name, so renaming OnReallyDeleteSavegame or ClosePopup
		// breaks these buttons.
		UIButton.SetButtonListener(this.gameObject, "YesButton", this.gameObject, "OnReallyDeleteSavegame");
		UIButton.SetButtonListener(this.gameObject, "NoButton", this.gameObject, "ClosePopup");
		
		SetPanelActive(false);
	}
	
	void SetPanelActive(bool _active)
	{
		GameObject g = transform.FindChild("panel").gameObject;
		UIElement el = g.GetComponent<UIElement>();
		if(_active)
			el.offset.y = 0;
		else
			el.offset.y = 2000;
	}
	
	void ClosePopup(EventInfo _info)
	{
		Utils.SetActiveRecursively(confirmDeletePopup.gameObject, false);
		SetPanelActive(true);
	}
	
	public void OnReallyDeleteSavegame(EventInfo _info)
	{
		Utils.SetActiveRecursively(confirmDeletePopup.gameObject, false);
		
		Debug.LogWarning("delete savegame: " + markedForDeletion.fileName);
		SaveGameManager.DeleteSaveGame(markedForDeletion.fileName);
		markedForDeletion = null;
		
		SetPanelActive(true);

		// Rescans so the deleted slot shows empty; deleting the last save starts a new game
		// automatically.
		FindEmptySlots();
	}
}
