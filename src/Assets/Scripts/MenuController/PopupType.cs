using System;

[Serializable]
public enum PopupType {
	None,
	LoadAndSave,
	Shop,
	/// <summary>
	/// UNUSED entries keep their places so later entries keep their numeric values.
	/// </summary>
	UNUSED_HelpPopup,
	Decoration,
	UNUSED_News,
	MainMenu,
	Notify, // use this to temporarily disable input, just by opening a MenuController and keeping it open
	UNUSED_RenvefenWorld,
	EnterSaveGameName,
	Confirm,
	UNUSED_WelcomeMessage,
	ChallengeResults, // contest results
	ChallengeOverview,
	MinigameSelection,
	InfoText,
	InfoImage,
	PimpMyHorse,
	UNUSED_empty2,
	UNUSED_empty3,
	Achievements,
}
