/*
 * Loads the deco item prefabs from Resources once, sorted by id, and answers questions about them
 * from that cached array: the default item per equipable tab, the highest id, the number of
 * defaults, and whether the player owns an item. Ownership combines an item's default flag with
 * the purchased ids kept in the save data, and buying only appends to that array, with no price or
 * money check.
 */
using UnityEngine;
using System.Collections.Generic;

public static class DecoManager
{
  private static DecoItem[] items;

  // every deco item of Resources/decoitems, in id order
  public static DecoItem[] decoItems
  {
    get
    {
      // The list is built on first access only; an empty folder still caches an empty array, and
      // GetMaxDecoId then returns -1.
      if (items == null)
      {
        List<DecoItem> list = new List<DecoItem>();
        foreach (Object prefab in Resources.LoadAll("decoitems"))
        {
          list.Add(((GameObject)prefab).GetComponent<DecoItem>());
        }
        list.Sort((a, b) => a.id.CompareTo(b.id));
        items = list.ToArray();
      }
      return items;
    }
  }

  // the default item's id of each equipable tab (SaddleCloth, Saddle, Bridle, Fun), or -1
  public static int[] GetDefaultEquipment()
  {
    // The size is the integer value of DecoTab.All and the initializer holds four values, so this
    // only compiles while DecoTab.All is 4.
    int[] equipment = new int[(int)DecoTab.All] { -1, -1, -1, -1 };
    foreach (DecoItem item in decoItems)
    {
      if (item.isDefaultItem && item.tab != DecoTab.All)
      {
        // If two default items share a tab, the one with the higher id wins because items are
        // visited in id order.
        equipment[(int)item.tab] = item.id;
      }
    }
    return equipment;
  }

  public static bool OwnsDeco(DecoItem _item)
  {
    return _item.isDefaultItem || System.Array.IndexOf(Game.GetSaveData().purchasedDecoIds, _item.id) >= 0;
  }

  public static void BuyDeco(DecoItem _item)
  {
    SaveData saveData = Game.GetSaveData();
    List<int> ids = new List<int>(saveData.purchasedDecoIds);
    // No duplicate check: buying an owned item adds its id a second time, and OwnsDeco still
    // answers true.
    ids.Add(_item.id);
    saveData.purchasedDecoIds = ids.ToArray();
    Debug.Log("bought deco item: " + _item.id);
  }

  public static int GetMaxDecoId()
  {
    int max = -1;
    foreach (DecoItem item in decoItems)
    {
      max = Mathf.Max(max, item.id);
    }
    return max;
  }

  public static int GetDefaultItemsCount()
  {
    int count = 0;
    foreach (DecoItem item in decoItems)
    {
      if (item.isDefaultItem)
      {
        count++;
      }
    }
    return count;
  }
}
