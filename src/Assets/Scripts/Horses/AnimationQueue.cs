/*
 * Keeps a list of clip names for the object's Animation. The first queued clip plays at once, and
 * each later clip starts when the current one stops playing. Update restarts the current clip from
 * time 0 whenever nothing else is waiting.
 */
using UnityEngine;
using System.Collections.Generic;

// plays queued clips of its Animation one after another; the last one loops
public class AnimationQueue : MonoBehaviour
{
    private List<AnimationInstance> queue = new List<AnimationInstance>();
    private AnimationInstance current;

    // queues the clip of that name, or the first whose name starts with it
    public void QueueAnimationSet(string _setName)
    {
        AnimationInstance anim = new AnimationInstance();
        foreach (AnimationState state in animation)
        {
            // An exact match wins even after a prefix match. With clips 'idle_a' then 'idle', the
            // set 'idle' picks 'idle'. Without an exact match, the first prefix match in iteration
            // order is kept.
            if (state.name == _setName)
            {
                anim.animName = state.name;
                break;
            }
            if (anim.animName == null && state.name.StartsWith(_setName))
            {
                anim.animName = state.name;
            }
        }

        if (anim.animName == null)
        {
            Debug.LogError("no animation found for set: " + _setName);
            return;
        }

        queue.Add(anim);
        // Plays at once only while nothing is current. Because current is never set back to null,
        // later clips wait for the current one to stop.
        if (current == null)
        {
            PlayNext();
        }
    }

    public void SkipAnimation()
    {
        if (queue.Count > 0)
        {
            PlayNext();
        }
    }

    public AnimationInstance GetCurrentAnim()
    {
        return current;
    }

    protected void Update()
    {
        if (current != null && !animation.IsPlaying(current.animName))
        {
            if (queue.Count > 0)
            {
                PlayNext();
            }
            else
            {
                Play(current.animName);
            }
        }
    }

    private void PlayNext()
    {
        current = queue[0];
        queue.RemoveAt(0);
        Play(current.animName);
    }

    private void Play(string _animName)
    {
        animation[_animName].time = 0;
        animation.Play(_animName);
    }
}
