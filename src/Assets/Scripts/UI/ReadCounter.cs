using UnityEngine;

public abstract class ReadCounter : MonoBehaviour
{
    public UITextField badge; // not on the counter's own object: it gets hidden

    protected abstract int GetCount();

    public void UpdateCounterValue()
    {
        int count = GetCount();
        badge.SetText(count.ToString());
        badge.gameObject.SetActive(count > 0);
    }
}
