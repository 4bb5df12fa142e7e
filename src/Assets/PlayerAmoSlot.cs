/*
 * Manages the local player's equipment and ammo slots and forwards every change to the
 * NetworkPlayer on the scene object named "me". At start it restores each slot from PlayerPrefs.
 * Afterwards, items dropped from the inventory (OnDrop) or used from a hotbar (HotDrop) are either
 * eaten as food or placed into the slot whose type matches, and any previous occupant goes back to
 * the inventory. OffHand items also start build mode through PlayerBuild. Slot i in amoSlots pairs
 * with types[i], and lastSlotId records the last slot changed, which is the slot UpdatePlayerAmo
 * reports.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class PlayerAmoSlot : MonoBehaviour, IDropHandler
{
    public InventoryController inventory;
    /// <summary>
    /// Slot order matters: the index is the PlayerPrefs key suffix and must line up with types, and
    /// UseBuild and ArrowDecrement address slots 2 and 7 directly.
    /// </summary>
    public List<PlayerSlot> amoSlots = new List<PlayerSlot>();
    /// <summary>
    /// Start appends one entry per slot, so drops only match slots after Start has run.
    /// </summary>
    public List<Item.ItemType> types = new List<Item.ItemType>();
    ItemDatabase data;
    /// <summary>
    /// Parallel to buldingNames: the name at index i selects the prefab at the same index.
    /// </summary>
    public GameObject[] buildingPrefabs;
    public string[] buldingNames;
    NetworkPlayer nPlayer;
    /// <summary>
    /// Must point at the slot just changed before UpdatePlayerAmo is called, since that method
    /// reads only this slot.
    /// </summary>
    int lastSlotId = 0;

	// Use this for initialization
	void Start () {
        // Requires a scene object tagged ItemDatabase and one named "me"; itemId values from
        // PlayerPrefs index data.items directly.
        data = GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<ItemDatabase>();
        nPlayer = GameObject.Find("me").GetComponent<NetworkPlayer>();
        for (int i = 0; i < amoSlots.Count; i++)
        {
            types.Add(amoSlots[i].type);
        }
        for (int i = 0; i < amoSlots.Count; i++)
        {
            // PlayerPrefs returns 0 for missing keys, so a slot with no saved entry fails the
            // value > 0 test and stays empty.
            int itemId = PlayerPrefs.GetInt("AmoId_" + i);
            int value = PlayerPrefs.GetInt("AmoValue_" + i);
            if(value > 0)
            {
                if (data.items[itemId].itemType == Item.ItemType.OffHand)
                {
                    lastSlotId = i;
                    amoSlots[i].UpdateSlot(data.items[itemId]);
                    PlayerBuild(data.items[itemId].itemName);
                }else if (data.items[itemId].itemType == Item.ItemType.Amo)
                {
                    lastSlotId = i;
                    amoSlots[i].UpdateSlot(data.items[itemId]);
                    // Ammo keeps the saved count rather than the database default. For example,
                    // AmoValue_3 = 12 leaves slot 3 holding 12.
                    amoSlots[i].item.itemValue = value;
                }
                else
                {
                    lastSlotId = i;
                    amoSlots[i].UpdateSlot(data.items[itemId]);
                }
                UpdatePlayerAmo();
                // Ammo sends its count to the stats update, while other items send their power.
                if (data.items[itemId].itemType != Item.ItemType.Amo)
                {
                    UpdatePlayerStats(data.items[itemId].itemPower, data.items[itemId].itemType, data.items[itemId].itemId);
                }
                else
                {
                    UpdatePlayerStats(data.items[itemId].itemValue, data.items[itemId].itemType, data.items[itemId].itemId);
                }
                nPlayer.setCurrAmo = 100;
            }
        }

    }

    /// <summary>
    /// Handles an inventory item released over the slot panel. Nothing happens unless the inventory
    /// reports a drag in progress.
    /// </summary>
    public void OnDrop(PointerEventData data)
    {
        
        if (inventory.draggingItem)
        {
            // Craft items cannot be equipped; they fall through to the else branch, which returns
            // them to the inventory.
            if (inventory.dragItem.itemType != Item.ItemType.Craft)
            {
                if (inventory.dragItem.itemType == Item.ItemType.Food)
                {
                    // Food heals half its power and feeds its full power, each capped at 100. For
                    // example, power 30 at hp 90 and food 80 gives hp 100 and food 100.
                    nPlayer.currHp += inventory.dragItem.itemPower / 2;
                    nPlayer.currFood += inventory.dragItem.itemPower;
                    nPlayer.isHungry = false;
                    if(nPlayer.currHp > 100)
                    {
                        nPlayer.currHp = 100;
                    }
                    if (nPlayer.currFood > 100)
                    {
                        nPlayer.currFood = 100;
                    }
                    nPlayer.Manager.UpdateHpText(nPlayer.currHp);
                    nPlayer.Manager.UpdateFoodText(nPlayer.currFood);
                    // One unit is eaten; if any remain, the rest is put back into the inventory
                    // and that inventory slot is redrawn.
                    inventory.dragItem.itemValue -= 1;
                    if (inventory.dragItem.itemValue > 0)
                    {
                        inventory.AddItem(inventory.dragItem.itemId, inventory.dragItem.itemValue);
                        inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                    }
                }
                else
                {
                    // The loop has no break, so each slot whose type matches the dragged item
                    // receives it.
                    for (int i = 0; i < types.Count; i++)
                    {
                        if (inventory.dragItem.itemType == types[i])
                        {
                            // An occupied slot is emptied first: its item is dropped on the
                            // player, then added back to the inventory before the new item
                            // replaces it.
                            if (amoSlots[i].item.itemType != Item.ItemType.Null)
                            {
                                if (inventory.dragItem.itemType == Item.ItemType.OffHand)
                                {
                                    lastSlotId = i;
                                    nPlayer.setCurrAmo = amoSlots[i].item.itemId;
                                    Debug.LogWarning("Now:DropPlayerAmo " + amoSlots[i].item.itemId);
                                    // Dropping the old item also leaves build mode and destroys
                                    // any pending build object.
                                    DropPlayerAmoSlot(amoSlots[i].item.itemId);
                                    Debug.LogWarning("Now:AddItem ");
                                    inventory.AddItem(amoSlots[i].item.itemId, amoSlots[i].item.itemValue);
                                    amoSlots[i].UpdateSlot(inventory.dragItem);
                                    PlayerBuild(inventory.dragItem.itemName);
                                    inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                                }
                                else
                                {
                                    lastSlotId = i;
                                    nPlayer.setCurrAmo = amoSlots[i].item.itemId;
                                    DropPlayerAmoSlot(amoSlots[i].item.itemId);

                                    // The outgoing item's stats are reported before the swap: a
                                    // weapon sends fixed values 5 and id 0, anything else sends
                                    // its power with id 100.
                                    if (amoSlots[i].item.itemType == Item.ItemType.Weapon)
                                    {
                                        UpdatePlayerStats(5, Item.ItemType.Weapon, 0);
                                    }
                                    else
                                    {
                                        UpdatePlayerStats(amoSlots[i].item.itemPower, amoSlots[i].item.itemType, 100);
                                    }

                                    inventory.AddItem(amoSlots[i].item.itemId, amoSlots[i].item.itemValue);
                                    amoSlots[i].UpdateSlot(inventory.dragItem);
                                    inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                                }
                            }
                            else
                            {
                                // An empty slot just takes the item; for OffHand it also enters
                                // build mode.
                                if (inventory.dragItem.itemType == Item.ItemType.OffHand)
                                {
                                    lastSlotId = i;
                                    amoSlots[i].UpdateSlot(inventory.dragItem);
                                    PlayerBuild(inventory.dragItem.itemName);
                                }
                                else
                                {
                                    lastSlotId = i;
                                    amoSlots[i].UpdateSlot(inventory.dragItem);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Craft items go straight back to the inventory.
                inventory.AddItem(inventory.dragItem.itemId, inventory.dragItem.itemValue);
                inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
            }
            // After any branch, the drag ends, and the player gets the ammo of lastSlotId plus
            // stats for the dropped item.
            inventory.closeDraggerItem();
            UpdatePlayerAmo();
            if (inventory.dragItem.itemType != Item.ItemType.Amo)
            {
                UpdatePlayerStats(inventory.dragItem.itemPower, inventory.dragItem.itemType, inventory.dragItem.itemId);
            }
            else
            {
                UpdatePlayerStats(inventory.dragItem.itemValue, inventory.dragItem.itemType, inventory.dragItem.itemId);
            }
            nPlayer.setCurrAmo = 100;
            inventory.closeTooltip();
        }

    }

    /// <summary>
    /// Starts build mode for the item name. Names not listed in buldingNames do nothing.
    /// </summary>
    public void PlayerBuild(string name)
    {
        if(name != "boat")
        {
            for (int i = 0; i < buldingNames.Length; i++)
            {
                if (name == buldingNames[i])
                {
                    nPlayer.Building(buildingPrefabs[i]);
                    break;
                }
            }
        }
        else
        {
            // "boat" has no prefab; an empty GameObject with that name is passed to Building
            // instead.
            GameObject boat = new GameObject();
            boat.name = "boat";
            nPlayer.Building(boat);
        }
    }

    /// <summary>
    /// Re-arms slot 2 from the inventory. The first inventory entry with the same itemId restarts
    /// build mode and is then cleared.
    /// </summary>
    public void UseBuild()
    {
        for (int i = 0; i < inventory.Item.Count; i++)
        {
            if(amoSlots[2].item.itemId == inventory.Item[i].itemId)
            {
                amoSlots[2].UpdateSlot(amoSlots[2].item);
                PlayerBuild(amoSlots[2].item.itemName);
                inventory.Item[i] = new Item();
                inventory.Slots[i].GetComponent<SlotScript>().SlotUpdate();
                break;
            }
            // Reached only on the last entry with no match earlier, since a match breaks first; in
            // that case slot 2 is emptied.
            if (i == inventory.Item.Count - 1)
            {
                amoSlots[2].UpdateSlot(null);
            }
        }
    }

    public void UpdatePlayerStats(float value, Item.ItemType type, int id)
    {
        nPlayer.UpdateStats(value, type, id);
    }

    /// <summary>
    /// Reports the item id of the slot at lastSlotId.
    /// </summary>
    public void UpdatePlayerAmo()
    {
        nPlayer.UpdateAmo(amoSlots[lastSlotId].item.itemId);
    }
    /// <summary>
    /// Drops the item from the player and, if build mode is on, turns it off and destroys the
    /// pending build object.
    /// </summary>
    public void DropPlayerAmoSlot(int id)
    {
        nPlayer.DropAmo(id);
        if (nPlayer.building)
        {
            nPlayer.building = false;
            Destroy(nPlayer.build);
        }
    }

    /// <summary>
    /// Uses one arrow from slot 7. When that leaves zero or fewer, the slot is refilled from the
    /// first inventory entry with itemId 14, that entry is cleared, and the stats are updated with
    /// the new count.
    /// </summary>
    public void ArrowDecrement()
    {
        amoSlots[7].DropAmo();
        if(amoSlots[7].item.itemValue <= 0)
        {
            for (int i = 0; i < inventory.Item.Count; i++)
            {
                if(inventory.Item[i].itemId == 14)
                {
                    amoSlots[7].UpdateSlot(inventory.Item[i]);
                    inventory.Item[i] = new Item();
                    UpdatePlayerStats(amoSlots[7].item.itemValue, amoSlots[7].item.itemType, amoSlots[7].item.itemId);
                    inventory.Slots[i].GetComponent<SlotScript>().SlotUpdate();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Equips or eats an item passed in directly. Unlike OnDrop, it does not decrement food counts
    /// or close a drag.
    /// </summary>
    public void HotDrop(Item item)
    {
        if (item.itemType == Item.ItemType.Food)
        {
            nPlayer.currHp += item.itemPower / 2;
            nPlayer.currFood += item.itemPower;
            nPlayer.isHungry = false;
            if (nPlayer.currHp > 100)
            {
                nPlayer.currHp = 100;
            }
            if (nPlayer.currFood > 100)
            {
                nPlayer.currFood = 100;
            }
            nPlayer.Manager.UpdateHpText(nPlayer.currHp);
            nPlayer.Manager.UpdateFoodText(nPlayer.currFood);
        }
        else
        {
            // The loop has no break, so every slot of the matching type is filled. The non-OffHand
            // branches also push ammo and stats right after placing the item.
            for (int i = 0; i < types.Count; i++)
            {
                if (item.itemType == types[i])
                {
                    if (amoSlots[i].item.itemType != Item.ItemType.Null)
                    {
                        if (item.itemType == Item.ItemType.OffHand)
                        {
                            lastSlotId = i;
                            nPlayer.setCurrAmo = amoSlots[i].item.itemId;
                            DropPlayerAmoSlot(amoSlots[i].item.itemId);
                            inventory.AddItem(amoSlots[i].item.itemId, amoSlots[i].item.itemValue);
                            amoSlots[i].UpdateSlot(item);
                            PlayerBuild(item.itemName);
                            inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                        }
                        else
                        {
                            lastSlotId = i;
                            nPlayer.setCurrAmo = amoSlots[i].item.itemId;
                            DropPlayerAmoSlot(amoSlots[i].item.itemId);
                            if (amoSlots[i].item.itemType == Item.ItemType.Weapon)
                            {
                                UpdatePlayerStats(5, Item.ItemType.Weapon, 0);
                            }
                            else
                            {
                                UpdatePlayerStats(amoSlots[i].item.itemPower, amoSlots[i].item.itemType, 100);
                            }
                            inventory.AddItem(amoSlots[i].item.itemId, amoSlots[i].item.itemValue);
                            amoSlots[i].UpdateSlot(item);
                            inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();                            
                            // lastSlotId was set above, so the newly placed item is reported.
                            UpdatePlayerAmo();
                            UpdatePlayerStats(item.itemPower, item.itemType, item.itemId);
                        }
                    }
                    else
                    {
                        if (item.itemType == Item.ItemType.OffHand)
                        {
                            lastSlotId = i;
                            amoSlots[i].UpdateSlot(item);
                            PlayerBuild(item.itemName);
                        }
                        else
                        {
                            lastSlotId = i;
                            amoSlots[i].UpdateSlot(item);
                            UpdatePlayerAmo();
                            UpdatePlayerStats(item.itemPower, item.itemType, item.itemId);
                        }
                    }
                }
            }
        }
        // Set after every path, food included.
        nPlayer.setCurrAmo = 100;
    }
}
