/*
 * Component placed on each popup that carries its PopupType, which other code such as IngameUI and
 * RidingHall compares against, plus pause and HUD-hiding flags. DisableBlockingRects switches off
 * every UIBlockingRect found among its children.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
    public PopupType type;
    public bool pauseOnOpen;
    public bool pauseOnClose;
    public bool hideIngameMenuWhenOpen;

    public void DisableBlockingRects()
    {
        UIBlockingRect[] blockingRects = this.gameObject.GetComponentsInChildren<UIBlockingRect>();
        for (int index = 0; index < blockingRects.Length; ++index)
            blockingRects[index].enabled = false;
    }
}
