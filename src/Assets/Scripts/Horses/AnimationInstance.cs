/// <summary>
/// Holds the name of one clip waiting or playing in AnimationQueue.
/// </summary>
public class AnimationInstance
{
    public string animName;
}
