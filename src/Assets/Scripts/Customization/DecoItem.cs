/*
 * Purchasable decoration entry: its tab, numeric id, two model names and a default-ownership flag.
 */
using UnityEngine;

public class DecoItem : PurchasableItem
{
  public DecoTab tab;
  public int id;
  public string modelNameRiding;
  public string modelNameSaddleHouse;
  public bool isDefaultItem;
}
