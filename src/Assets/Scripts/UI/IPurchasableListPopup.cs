/// <summary>
/// Receives a purchasable list element's click with its int type, its item and the element itself.
/// </summary>
public interface IPurchasableListPopup
{
    void OnElementClicked(int _type, PurchasableItem _item, PurchasableListElement _element);
}
