/*
 * Tags a GameObject with the in-app product type it relates to.
 */
using UnityEngine;

public class InAppConnection : MonoBehaviour
{
  public InAppType inAppType;
}
