/*
 * Checks what happens when an item leaves the inventory for amo, whose amoSlots hold what is worn,
 * or for a hot-bar slot. Drag adds the item and starts dragging it, and the drop does the
 * equipping or eating. The asserts read me's stats, which mesh in me.playerAmo is active, and how
 * many of the item remain. Each test starts from ToGame; tests that read scene start-up also Run
 * frames before asserting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EquipmentTests : World
{
    /// <summary>Adds an item as a pick-up would, and drags it from its slot.</summary>
    SlotScript Drag(int id, int value = 1)
    {
        inventory.AddItem(id, value);
        // The slot that idSlotUpdate names right after AddItem is refreshed by SlotUpdate before
        // OnDrag, so the drag starts from that slot's current contents.
        var slot = inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>();
        slot.SlotUpdate();
        slot.OnDrag(null);
        return slot;
    }

    /// <summary>
    /// The index into playerAmo is where id sits in playerAmoId; an id not in that array gives -1,
    /// and the array access throws.
    /// </summary>
    GameObject Worn(int id) { return me.playerAmo[System.Array.IndexOf(me.playerAmoId, id)]; }
    /// <summary>
    /// Sums every stack with that id, so two stacks of 10 count as 20.
    /// </summary>
    int Count(int id) { return inventory.Item.Where(i => i.itemId == id).Sum(i => i.itemValue); }

    [Fact]
    public void EquippedWeaponSetsStatsAndMeshesAndOldOneGoesBack()
    {
        ToGame();
        Drag(7);
        amo.OnDrop(null);
        Assert.Equal(7, amo.amoSlots[3].item.itemId);
        Assert.Equal(34, me.Damage);
        Assert.True(Worn(7).activeSelf);
        Assert.Equal(0, Count(7));

        // Putting item 6 on over item 7 swaps them. Damage goes from 34 to 30, WeaponId becomes 1
        // and the crosshair shows, while item 7's mesh hides and one item 7 is back in the
        // inventory.
        Drag(6);
        amo.OnDrop(null);
        Assert.Equal(30, me.Damage);
        Assert.Equal(1, me.anim.GetInteger("WeaponId"));
        Assert.True(Find<Game>("ItemDatabase").crosshair.activeSelf);
        Assert.False(Worn(7).activeSelf);
        Assert.True(Worn(6).activeSelf);
        Assert.Equal(1, Count(7));

        Drag(39);
        amo.OnDrop(null);
        Assert.Equal(20, me.Armor);
        Assert.False(me.ManBody[2].activeSelf);
        // A stack of 3 of item 1 dropped on amo is not taken: all 3 stay in the inventory.
        Drag(1, 3);
        amo.OnDrop(null);
        Assert.Equal(3, Count(1));
    }

    [Fact]
    public void FoodIsEatenUpToHundred()
    {
        ToGame();
        me.currHp = 95;
        me.currFood = 90;
        me.isHungry = true;
        // Worked numbers: hp 95 and food 90 both end at 100, so the gain is capped. Only one of
        // the three items is used, leaving 2, and isHungry is cleared and hpText shows "100".
        Drag(5, 3);
        amo.OnDrop(null);
        Assert.Equal(100, me.currHp);
        Assert.Equal(100, me.currFood);
        Assert.False(me.isHungry);
        Assert.Equal(2, Count(5));
        Assert.Equal("100", Find<Game>("ItemDatabase").hpText.text);
    }

    [Fact]
    public void ClickOnEquipmentReturnsItAndResetsStats()
    {
        ToGame();
        Drag(7);
        amo.OnDrop(null);
        // Pressing the filled slot unequips it. Damage falls back to 5, the item returns to the
        // inventory (count 1) and the slot's item type becomes ItemType.Null.
        amo.amoSlots[3].OnPointerDown(null);
        Assert.Equal(5, me.Damage);
        Assert.Equal(1, Count(7));
        Assert.Equal(Item.ItemType.Null, amo.amoSlots[3].item.itemType);
        Assert.False(Worn(7).activeSelf);
    }

    [Fact]
    public void SavedEquipmentIsPutOnInTheWorld()
    {
        // Prefs are written before ToGame so the Game scene starts with them. Id 11 in slot 3
        // gives Damage 60 and id 18 in slot 2 turns on building, and the damage is still 60 after
        // 2 more seconds.
        PlayerPrefs.SetInt("AmoId_3", 11);
        PlayerPrefs.SetInt("AmoValue_3", 1);
        PlayerPrefs.SetInt("AmoId_2", 18);
        PlayerPrefs.SetInt("AmoValue_2", 1);
        ToGame();
        Run(0.1f);
        Assert.Equal(11, amo.amoSlots[3].item.itemId);
        Assert.Equal(60, me.Damage);
        Assert.True(Worn(11).activeSelf);
        Assert.True(me.building);
        Run(2);
        Assert.Equal(60, me.Damage);
    }

    [Fact]
    public void HotSlotEatsAndEquips()
    {
        ToGame();
        Run(0.1f);
        var bar = Find<HotBar>("HotBar");
        Drag(16, 3);
        // Dropping on a hot slot leaves the items in the inventory (still 3). A click eats one:
        // food goes from 10 to 90 and the count falls to 2.
        bar.slots[0].OnDrop(null);
        Assert.Equal(3, Count(16));
        me.currFood = 10;
        bar.slots[0].OnPointerClick(null);
        Assert.Equal(90, me.currFood);
        Assert.Equal(2, Count(16));

        // Unlike food, clicking a hot slot with item 7 equips it and takes it out of the inventory
        // (count 0, Damage 34).
        Drag(7);
        bar.slots[1].OnDrop(null);
        bar.slots[1].OnPointerClick(null);
        Assert.Equal(34, me.Damage);
        Assert.Equal(0, Count(7));

        Drag(13);
        bar.slots[2].OnDrop(null);
        bar.slots[2].OnPointerClick(null);
        Drag(12);
        bar.slots[3].OnDrop(null);
        bar.slots[3].OnPointerClick(null);
        // After items 13 and 12 are used from hot slots, one item 13 remains and me.build carries
        // a BuildingOnTerraController.
        Assert.Equal(1, Count(13));
        Assert.True(me.build && me.build.GetComponent<BuildingOnTerraController>());

        // Each OnOpenHot call flips close.
        bar.OnOpenHot();
        Assert.True(bar.close);
        bar.OnOpenHot();
        Assert.False(bar.close);
    }

    [Fact]
    public void InventoryScreenOpensAndSwitchesLayer()
    {
        ToGame();
        Run(0.1f);
        var main = Find<MainCanvas>("MainCanvas");
        main.OnInventoryOpen();
        Assert.True(main.inventoryCanvas.enabled);
        Assert.False(main.GetComponent<Canvas>().enabled);
        main.OnChangeLayer(1);
        Assert.True(main.inventoryLayers[1].activeSelf);
        Assert.False(main.inventoryLayers[0].activeSelf);
        main.OnInventoryClose();
        Assert.False(main.inventoryCanvas.enabled);
        Assert.True(main.GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void LastArrowRefillsAmmoFromOneStack()
    {
        ToGame();
        // Worked numbers: one arrow equipped gives currAmo 1. With two stacks of 10 also in the
        // inventory, firing that last arrow reloads from one stack only. currAmo and slot 7 show
        // 10, the slot icon is on, and 10 remain in the inventory; the next shot brings both to 9.
        Drag(14, 1);
        amo.OnDrop(null);
        Assert.Equal(1, me.currAmo);
        inventory.AddItem(14, 10);
        inventory.AddItem(14, 10);
        Drag(6);
        amo.OnDrop(null);
        me.Shoting();
        Assert.Equal(10, me.currAmo);
        Assert.Equal(10, amo.amoSlots[7].item.itemValue);
        Assert.True(amo.amoSlots[7].transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().enabled);
        Assert.Equal(10, Count(14));
        me.Shoting();
        Assert.Equal(9, me.currAmo);
        Assert.Equal(9, amo.amoSlots[7].item.itemValue);
    }
}
