/*
 * Casts a ray from a screen point through the main camera and reports the first collider it hits.
 */
using UnityEngine;

public static class ClickRayCast
{
    public static GameObject GetObjectUnderPoint(float _x, float _y)
    {
        RaycastHit hit;
        if (Raycast(_x, _y, out hit))
        {
            return hit.collider.gameObject;
        }
        return null;
    }

    // the hit under the finger's current position
    public static RaycastHit GetHitInfo()
    {
        RaycastHit hit;
        // On a miss, the returned hit is the default value with a null collider, so callers must
        // check it.
        Raycast(Utils.fingerPos.x, Utils.fingerPos.y, out hit);
        return hit;
    }

    private static bool Raycast(float _x, float _y, out RaycastHit _hit)
    {
        return Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(_x, _y, 0)), out _hit);
    }
}
