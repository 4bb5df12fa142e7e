/*
 * Checks the lobby inventory: its pages and locked rows, stacking, drag-and-drop with tooltips,
 * what survives a scene change, and the gift, rewarded-ad and paid-version extras. MenuInventory
 * loads the Lobby and runs 0.1 s of frames so start-up has run before Lobby.inventory is used.
 * Tests that check kept state run past 4 s and then reload with Loading.Load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : World
{
    InventoryController MenuInventory()
    {
        ToLobby();
        Run(0.1f);
        return Lobby.inventory;
    }

    static SlotScript Slot(InventoryController inv, int i) { return inv.Slots[i].GetComponent<SlotScript>(); }

    [Fact]
    public void SlotsArePagedAndLockedRowsClosed()
    {
        var inv = MenuInventory();
        // There are 25 slots, all under page 0. Of the first five row covers, only the fourth and
        // fifth are active.
        Assert.Equal(25, inv.Slots.Count);
        Assert.All(inv.Slots, s => Assert.Equal(inv.pages[0].transform, s.transform.parent));
        Assert.Equal(new[] { false, false, false, true, true }, inv.slotsClose.Take(5).Select(c => c.activeSelf));
        inv.OnChangePage();
        Assert.True(inv.pages[1].activeSelf);
        Assert.Equal("2", inv.pageName.text);
        // OnChangeDragging stays on page 2 while nothing is dragged, and returns to page 0 once
        // slot 0 is being dragged.
        inv.OnChangeDragging();
        Assert.True(inv.pages[1].activeSelf);
        Slot(inv, 0).OnDrag(null);
        inv.OnChangeDragging();
        Assert.True(inv.pages[0].activeSelf);
    }

    [Fact]
    public void AddStacksCraftToTenAndHoldsToolsOnce()
    {
        var inv = MenuInventory();
        // Wood (id 1) stacks to 10, so 8 then 5 gives stacks of 10 and 3. Adding id 0 leaves a
        // single axe, the pick is present without being added, and two bows stay separate stacks
        // of 1.
        inv.AddItem(1, 8);
        inv.AddItem(1, 5);
        inv.AddItem(0, 1);
        inv.AddItem(6, 1);
        inv.AddItem(6, 1);
        var items = inv.Item.Where(i => i.itemName != null).Select(i => i.itemName + i.itemValue);
        Assert.Equal(new[] { "axe1", "pick1", "wood10", "wood3", "bow1", "bow1" }, items);
    }

    [Fact]
    public void DragAndDropSwapsAndShowsTooltip()
    {
        var inv = MenuInventory();
        inv.AddItem(1, 4);
        Slot(inv, inv.idSlotUpdate).SlotUpdate();
        // Dragging slot 0 shows the drag object and fills the tooltip's name (child 0) and
        // description (child 2).
        Slot(inv, 0).OnDrag(null);
        Assert.True(inv.dragtItemGameObject.activeSelf);
        Assert.Equal("axe", inv.tolltip.transform.GetChild(0).GetComponent<Text>().text);
        Assert.Equal("Heavy axe. Cuts trees.", inv.tolltip.transform.GetChild(2).GetComponent<Text>().text);
        // After one frame with the mouse at (40, 30), the drag object's local x follows to 40.
        Input.mousePosition = new Vector3(40, 30, 0);
        Run(0.02f);
        Assert.Equal(40, inv.dragtItemGameObject.transform.localPosition.x);
        // Dropping on slot 2 swaps the two slots: slot 0 now holds the wood with count text "4",
        // and the tooltip hides.
        Slot(inv, 2).OnDrop(null);
        Assert.Equal(new[] { "wood", "pick", "axe" }, inv.Item.Take(3).Select(i => i.itemName));
        Assert.False(inv.tolltip.activeSelf);
        Assert.Equal("4", Slot(inv, 0).transform.GetChild(1).GetComponent<Text>().text);

        // With the system language set to Russian, the tooltip shows the localized name. Dropping
        // slot 1 on slot 5 then moves the pick there.
        Application.systemLanguage = SystemLanguage.Russian;
        Slot(inv, 1).OnDrag(null);
        Assert.Equal("кирка", inv.tolltip.transform.GetChild(0).GetComponent<Text>().text);
        Slot(inv, 5).OnDrop(null);
        Assert.Equal("pick", inv.Item[5].itemName);
    }

    [Fact]
    public void SavedItemsAndEquipmentComeBackInNewScene()
    {
        ToGame();
        inventory.AddItem(5, 3);
        inventory.AddItem(6, 1);
        Slot(inventory, 3).OnDrag(null);
        amo.OnDrop(null);
        // The test runs 4.1 s before reloading the Lobby. The reloaded lobby lists the axe, the
        // pick and 3 of item 5 but not the equipped item 6, which is stored as AmoId_3 and shown
        // on the preview.
        Run(4.1f);
        Loading.Load(LoadingScene.Lobby);
        Run(0.1f);
        Assert.Equal(new[] { "axe", "pick", "raw meat3" }, Lobby.inventory.Item.Where(i => i.itemName != null).Select(i => i.itemName + (i.itemId == 5 ? "" + i.itemValue : "")));
        Assert.Equal(6, PlayerPrefs.GetInt("AmoId_3"));
        Assert.True(Find<PlayerMenu>("Character").playerAmoPhysic[12].activeSelf);
    }

    [Fact]
    public void GiftGivesGrilledMeatOnce()
    {
        // With Girl set to 1, the gift panel is up. Giving shows giftIcons[1] and adds 10 of item
        // 16, and the panel is not shown again after a reload.
        PlayerPrefs.SetInt("Girl", 1);
        var inv = MenuInventory();
        Assert.True(inv.GIFT.activeSelf);
        inv.OnGiveGift();
        Assert.True(inv.giftIcons[1].activeSelf);
        inv.OnCloseGift();
        Assert.False(inv.GIFT.activeSelf);
        Assert.Equal(10, inv.Item.First(i => i.itemId == 16).itemValue);
        Loading.Load(LoadingScene.Lobby);
        Run(0.1f);
        Assert.False(Lobby.inventory.GIFT.activeSelf);
    }

    [Fact]
    public void RewardedAdAddsARowOfSlots()
    {
        var inv = MenuInventory();
        // The stub ad always reports Finished, so one row is added: 25 becomes 30 slots,
        // slotsCount becomes 6, the fourth row cover goes off and slot 29 lands on page 2.
        inv.OnOpenSlots();
        Assert.Equal(30, inv.Slots.Count);
        Assert.Equal(6, PlayerPrefs.GetInt("slotsCount"));
        Assert.False(inv.slotsClose[3].activeSelf);
        Assert.Equal(inv.pages[1].transform, inv.Slots[29].transform.parent);
    }

    [Fact]
    public void PaidVersionHasTenRowsAndStockOnce()
    {
        // paidVersion is set before Scenes.Register runs again. The paid start gives 50 slots and
        // 20 each of items 1 to 3, and after saving and reloading item 1 is still 20, so the stock
        // is given once.
        Scenes.paidVersion = true;
        Scenes.Register();
        var inv = MenuInventory();
        Assert.Equal(50, inv.Slots.Count);
        Assert.Equal(new[] { 20, 20, 20 }, new[] { 1, 2, 3 }.Select(id => inv.Item.Where(i => i.itemId == id).Sum(i => i.itemValue)));
        Run(4.1f);
        Loading.Load(LoadingScene.Lobby);
        Run(0.1f);
        Assert.Equal(20, Lobby.inventory.Item.Where(i => i.itemId == 1).Sum(i => i.itemValue));
    }
}
