/*
 * Minigame kinds numbered 0 to 18, so COUNT is 19; buttons and variations select by these values.
 */
using UnityEngine;

public enum MinigameType
{
	Groom = 0,
	Card = 1,
	Comb = 2,
	Brush = 3,
	Wash = 4,
	Water = 5,
	ScratchFeet = 6,
	FatFeet = 7,
	Feed = 8,
	Drink = 9,
	Clean = 10,
	Stroke = 11,
	Clean2 = 12,
	ScratchFeet2 = 13,
	ScratchFeet3 = 14,
	ScratchFeet4 = 15,
	FatFeet2 = 16,
	FatFeet3 = 17,
	FatFeet4 = 18,
	
	COUNT
}
