/*
 * Marks a clickable icon with the name of the level it loads.
 */
using UnityEngine;

public class House : MonoBehaviour
{
  public string levelName;
}
