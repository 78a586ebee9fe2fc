/*
 * Shows one shop item: its price or an owned mark, plus a new mark. The button is enabled only
 * when the item is not owned and can be afforded. A tap goes to the nearest IPurchasableListPopup
 * among the element's parents.
 */
using UnityEngine;

public class PurchasableListElement : ScrollableListElement
{
    public UITextField priceText;
    public UIElement ownedMark;
    public UIElement newMark;

    int type;
    PurchasableItem item;

    public void Setup(int _type, PurchasableItem _item, bool _hasItem, int _money, bool _isNew)
    {
        type = _type;
        item = _item;

        priceText.SetText(_item.price.ToString());
        priceText.gameObject.SetActive(!_hasItem);
        ownedMark.gameObject.SetActive(_hasItem);
        newMark.gameObject.SetActive(_isNew);

        // A price equal to the money still counts as affordable: price 100 with 100 money enables
        // buying.
        bool canBuy = !_hasItem && _item.price <= _money;
        GetComponent<UIButton>().SetState(canBuy ? ButtonState.normal : ButtonState.disabled);

        EventListener listener = GetComponent<EventListener>();
        // Points the EventListener back at this element so that taps reach OnClicked.
        listener.target = gameObject;
        listener.callback = "OnClicked";
    }

    void OnClicked(EventInfo _info)
    {
        // hand the tap to the popup the list is in
        for (Transform t = transform.parent; t != null; t = t.parent)
        {
            IPurchasableListPopup popup = (IPurchasableListPopup)t.GetComponent(typeof(IPurchasableListPopup));
            if (popup != null)
            {
                popup.OnElementClicked(type, item, this);
                return;
            }
        }
        Debug.LogWarning("no purchasable list popup above " + name);
    }
}
