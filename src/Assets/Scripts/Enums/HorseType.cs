/*
 * Horse kinds, with None first and COUNT last.
 */
using UnityEngine;

public enum HorseType
{
	None,
	BigBrownHorse,
	PinkHorse_TEST,
	BigBrownHorse_TEST,
	BigWhiteHorse,
	
	COUNT
	
}
