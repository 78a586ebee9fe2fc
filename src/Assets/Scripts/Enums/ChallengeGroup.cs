/*
 * Challenge groups; COUNT gives the number of real groups.
 */
using UnityEngine;

public enum ChallengeGroup
{
	Ridinghall,
	Outdoor,
	Freeride,
	ChallengePack,
	FreerideBeach,
	COUNT,
}
