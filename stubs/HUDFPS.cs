// Stand-in for the HUDFPS plug-in: the frames-per-second display, measured over half a second (nothing is drawn).
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;
    public float fps;
    int frames;
    float since;

    protected void Update()
    {
        frames++;
        float now = Time.realtimeSinceStartup;
        if (now - since >= updateInterval)
        {
            fps = frames / (now - since);
            frames = 0;
            since = now;
        }
    }
}
