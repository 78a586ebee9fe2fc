/*
 * Counts decoration items newer than the saved highest known id, refreshing on Start and at the
 * end of the frame after each enable.
 */
using UnityEngine;
using System.Collections;

public class DecoReadCounter : ReadCounter
{
  protected void OnEnable()
  {
    StartCoroutine(OnEnableDelayed());
  }

  IEnumerator OnEnableDelayed()
  {
    yield return new WaitForEndOfFrame();
    UpdateCounterValue();
  }

  protected void Start()
  {
    UpdateCounterValue();
  }

  protected override int GetCount()
  {
    int highestKnownItem = Game.GetSaveData().highestKnownDecoId;

    int highestGlobalItem = DecoManager.GetMaxDecoId();

    int numDefaultItems = DecoManager.GetDefaultItemsCount();
    highestGlobalItem = highestGlobalItem - numDefaultItems;

    // Example: a max id of 10 with 2 default items gives 8, and a known id of 5 yields 8 - 5 + 1 =
    // 4.
    int newItemsCount = highestGlobalItem - highestKnownItem + 1;
    Debug.Log("deco read counter count: " + newItemsCount);
    return newItemsCount;
  }
}
