/*
 * Holds one equipped item in a clickable player slot. UpdateSlot fills the slot or clears it. A
 * click moves the item back into the inventory, asks the parent PlayerAmoSlot to drop it and
 * resets that stat. DropAmo spends the item one unit at a time. Two seconds after start, a weapon
 * slot reports its stats to PlayerAmoSlot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerSlot : MonoBehaviour, IPointerDownHandler
{
    public Item item;
    public InventoryController inventory;
    public Item.ItemType type;
    PlayerAmoSlot amoSlot;
    private Image itemSprite;
    bool noFull = false;

    void Start () {
        itemSprite = transform.GetChild(1).GetComponent<Image>();
        amoSlot = GetComponentInParent<PlayerAmoSlot>();
        StartCoroutine(updateDelay());
    }

    public void UpdateSlot(Item upItem)
    {
        if(upItem != null)
        {
            item = upItem;
            itemSprite.sprite = item.itemIcon;
            itemSprite.enabled = true;
        }
        else
        {
            // An empty slot holds a fresh Item, not null, so the item fields read elsewhere stay
            // valid.
            item = new Item();
            itemSprite.enabled = false;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        for (int i = 0; i < inventory.Item.Count; i++)
        {
            // An inventory entry whose itemName is null counts as a free place. Nothing moves
            // unless such a place exists.
            if (inventory.Item[i].itemName == null)
            {
                if (item.itemType != Item.ItemType.Null)
                {
                    inventory.AddItem(item.itemId, item.itemValue);
                    amoSlot.DropPlayerAmoSlot(item.itemId);
                    if (type == Item.ItemType.Weapon)
                    {
                        // Removing a weapon restores the base value 5 with id 0, the same values
                        // updateDelay reports for an empty weapon slot.
                        amoSlot.UpdatePlayerStats(5, Item.ItemType.Weapon, 0);
                    }
                    else
                    {
                        amoSlot.UpdatePlayerStats(item.itemPower, type, 100);
                    }
                    item = new Item();
                    itemSprite.enabled = false;
                    inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                }
            }
        }
    }
    IEnumerator updateDelay()
    {
        yield return new WaitForSeconds(2f);
        if(type == Item.ItemType.Weapon)
        {
            if(item.itemType != Item.ItemType.Null)
            {
                amoSlot.UpdatePlayerStats(item.itemPower, item.itemType, item.itemId);
            }
            else
            {
                // An empty weapon slot reports the base stats.
                amoSlot.UpdatePlayerStats(5, Item.ItemType.Weapon, 0);
            }
        }
    }

    public void DropAmo()
    {
        // With itemValue 1 the count drops to 0 and the slot is cleared.
        item.itemValue--;
        if(item.itemValue <= 0)
        {
            item = new Item();
            itemSprite.enabled = false;
        }
    }

}
