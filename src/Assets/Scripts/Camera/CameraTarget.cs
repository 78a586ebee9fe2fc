using UnityEngine;

// a place for the camera: its transform is the camera's position and rotation
public class CameraTarget : MonoBehaviour
{
}
