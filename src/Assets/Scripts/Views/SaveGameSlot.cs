/*
 * Serializable setup for one save-game slot in the UI: file name, slot and delete buttons, star
 * text field, name and locale key, with isEmpty starting as true.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveGameSlot
{
    [HideInInspector]
    public bool isEmpty = true;
    public string fileName;
    public UIButton button;
    public UIButton deleteButton;
    public UITextField stars;
    public string name;
    public string locaId;
}
