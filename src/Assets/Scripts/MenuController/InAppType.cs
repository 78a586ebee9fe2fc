/*
 * Serializable InAppType values naming content packs and a horse.
 */
using System;

[Serializable]
public enum InAppType
{
	Freeride,
	Outdoor,
	PinkHorse,
	ChallangePack,
}
