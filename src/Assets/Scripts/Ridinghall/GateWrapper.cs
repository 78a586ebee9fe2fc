/*
 * Replaces a placeholder object with an instance of gatePrefab that gets the same parent,
 * position, rotation and name. An optional hint_arrows child moves onto the new gate, then the
 * placeholder is destroyed immediately.
 */
using UnityEngine;

public class GateWrapper : MonoBehaviour
{
  public Gate gatePrefab;

  public void Apply()
  {
    Gate gateObj = CreateGate();
    // Without a prefab, the placeholder is left unchanged.
    if(gateObj == null)
    {
      return;
    }

    //arrow for player
    Transform arrowsToGate = transform.FindChild("hint_arrows");
    if (arrowsToGate != null)
    {
      arrowsToGate.parent = gateObj.transform;
      gateObj.arrowsToGate = arrowsToGate.gameObject;
    }

    DestroyImmediate(gameObject);    
  }

  public Gate CreateGate()
  {
    if (gatePrefab == null)
    {
      return null;
    }

    Gate gateObj = (Gate) Instantiate(gatePrefab);
    gateObj.transform.parent = transform.parent;
    gateObj.transform.position = transform.position;
    gateObj.transform.rotation = transform.rotation;
    gateObj.gameObject.name = gameObject.name;

    return gateObj;
  }
}
