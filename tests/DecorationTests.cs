/*
 * Drives the decoration shop, ownership and the saddle house through the running example, checking
 * the screen text, the save file and DecoManager. The shop test buys the one affordable item and
 * sees closing unlock the saddle house. The badge test sees opening the shop clear the unseen
 * count, and the ownership test buys directly through DecoManager. The saddle house test equips an
 * item by button and by drag, then finds it on the riding horse.
 */
using UnityEngine;
using Xunit;

public class DecorationTests : Play
{
    [Fact]
    public void ShopListsNewestFirstAndSellsAnAffordableItem()
    {
        NewGame();
        string shop = Run("click DecoShopButton\nwait 30\nlook");
        Assert.Contains("popup: Decoration", shop);
        // The first entry is the unowned new item at price 1, and the next one is a disabled item
        // already owned.
        Assert.Contains("button DecoItem(Clone): normal\n  text Price: 1\n  mark New\n  button DecoItem(Clone): disabled\n  mark Owned", shop);
        // Clicking the first element buys it, so a second Owned mark appears.
        Assert.Equal(2, Count(Run("click DecoItem(Clone)\nwait 2\nlook"), "mark Owned"));
        SaveData saved = Saved();
        Assert.Equal(new[] { 4 }, saved.purchasedDecoIds);
        // A new game starts with 1 coin, and the item costs 1, which leaves 0.
        Assert.Equal(0, saved.GetMoney());
        Assert.Contains("text Price: 2", Run("click TabSaddle\nwait 2\nlook"));
        Assert.Contains("The saddle house is open now", Run("click CloseButton\nwait 30\nlook"));
        // Closing the shop records the highest deco id seen and opens the saddle house.
        Assert.Equal(7, Saved().highestKnownDecoId);
        Assert.True(Saved().saddleHouseUnlocked);
    }

    [Fact]
    public void BadgeCountsTheItemsNotSeenYet()
    {
        // A new game's badge counts the 4 items not yet seen.
        Assert.Contains("counter DecoShopButton: 4", NewGame());
        Assert.Contains("counter DecoShopButton: 0", Run("click DecoShopButton\nwait 30\nclick CloseButton\nwait 30\nlook"));
    }

    [Fact]
    public void OnlyDefaultsAndPurchasesAreOwnedAndTooDearOnesAreNotSold()
    {
        NewGame();
        DecoItem[] items = DecoManager.decoItems;
        Assert.True(DecoManager.OwnsDeco(items[0]));
        Assert.False(DecoManager.OwnsDeco(items[5]));
        // Item 5 costs more than the 1 coin held, so the click buys nothing and the money stays.
        Run("click DecoShopButton\nwait 30\nclick TabSaddle\nwait 2\nclick DecoItem(Clone)\nwait 2");
        Assert.False(DecoManager.OwnsDeco(items[5]));
        Assert.Equal(1, Data.GetMoney());
        // BuyDeco only appends the id, so it works without the money.
        DecoManager.BuyDeco(items[5]);
        Assert.True(DecoManager.OwnsDeco(items[5]));
        // Item 4 is neither default nor bought.
        Assert.False(DecoManager.OwnsDeco(items[4]));
    }

    [Fact]
    public void SaddleHouseEquipsOwnedItemsAndTheRidingHorseWearsThem()
    {
        NewGame();
        // Owning id 4 gives the saddle cloth tab something to pick while the saddle tab stays
        // disabled.
        Data.purchasedDecoIds = new[] { 4 };
        string pimp = Run("click house_saddlehouse\nwait 100\nlook");
        Assert.Contains("popup: PimpMyHorse", pimp);
        Assert.Contains("button TabSaddleCloth: normal", pimp);
        Assert.Contains("button TabSaddle: disabled", pimp);
        Run("click TabSaddleCloth\nwait 2\nclick button_nextItem\nwait 2");
        // Slot 0 is the saddle cloth tab's equipment.
        Assert.Equal(4, Saved().horses[0].equippedItems[0]);
        // Dragging right steps back to item 0, and dragging left steps forward to 4 again.
        Run("drag 300 300 700 300 5\nwait 2");
        Assert.Equal(0, HorseManager.GetHorse().equippedItems[0]);
        Run("drag 700 300 300 300 5\nwait 2");
        Assert.Equal(4, HorseManager.GetHorse().equippedItems[0]);
        // a new visit keeps the choice
        Run("click BackToFarmButton\nwait 60\nclick house_saddlehouse\nwait 100\nclick BackToFarmButton\nwait 60");
        Assert.Equal(4, Saved().horses[0].equippedItems[0]);
        EnterHall();
        Run("click ChallengeSlot(Clone)\nwait 2");
        // The riding horse's deco model shows only the equipped item's model.
        Transform model = Find<RidingHorse>().transform.FindChild("decoModel(Clone)");
        Assert.True(model.FindChild("model_4").gameObject.activeSelf);
        Assert.False(model.FindChild("model_0").gameObject.activeSelf);
    }
}
