/*
 * Decoration tabs by item category, plus an All tab.
 */
using UnityEngine;

public enum DecoTab
{
	SaddleCloth,
	Saddle,
	Bridle,
	Fun,
	All,
}
