using UnityEngine;

// on each horse prefab in Resources "horses"
public class HorsePrefab : MonoBehaviour
{
    public HorseType horseType;
    public string horseName;
    public Texture2D iconTexture;

    // the stable model (Animation and AnimationQueue) and the riding model (Animation)
    public GameObject horseStable;
    public GameObject horseRide;

    // the rider's parts, shown only in the camera that shows the rider
    public GameObject[] hideObjects;
}
