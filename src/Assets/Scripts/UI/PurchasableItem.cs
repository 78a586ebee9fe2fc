/*
 * Holds the price that purchase lists show and compare with the money.
 */
using UnityEngine;

public class PurchasableItem : MonoBehaviour
{
    public int price;
}
