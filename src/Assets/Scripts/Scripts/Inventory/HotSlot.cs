/*
 * A hot bar slot that takes items dropped from an inventory drag and uses up one unit of its item
 * when clicked. On a drop, weapon, off-hand and food items are bound to the slot and shown by its
 * icon. Every dropped item, bound or not, is handed back through AddItem before the drag is
 * closed. On a click, the slot finds the first inventory stack with the same name and decrements
 * it. It then refreshes that inventory slot and passes the item to inventoryPlayer.HotDrop. If no
 * stack matches by name, the slot empties itself unless an ammo slot holds the same item id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HotSlot : MonoBehaviour, IDropHandler, IPointerClickHandler
{

    private Image slotIcon;
    public Item item;
    public PlayerAmoSlot inventoryPlayer;
    private HotBar bar;
    private InventoryController inventory;

    void Start()
    {

        // An object tagged "Inventory" must exist when Start runs.
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
        bar = GetComponentInParent<HotBar>();
        // The first child must carry the Image that serves as the slot icon.
        slotIcon = transform.GetChild(0).GetComponent<Image>();

    }

    public void OnPointerClick(PointerEventData data)
    {
        // An item type of None marks an empty slot, so clicking it does nothing.
        if (item.itemType != Item.ItemType.None)
        {
            for (int i = 0; i < inventory.Item.Count; i++)
            {
                    // Matching is by name rather than id, and the break means only the first
                    // matching stack is used.
                    if (item.itemName == inventory.Item[i].itemName)
                    {
                        inventory.Item[i].itemValue--;
                        // For example, a stack value of 1 drops to 0 and the stack is replaced by
                        // a new empty Item.
                        if (inventory.Item[i].itemValue <= 0)
                        {
                            inventory.Item[i] = new Item();
                        }
                        inventory.Slots[i].GetComponent<SlotScript>().SlotUpdate();
                        inventoryPlayer.HotDrop(item);
                        break;
                    }
                    else
                    {
                        // This branch runs only when the last inventory index also fails to match,
                        // which means the whole inventory holds no stack with this name.
                        if (i == inventory.Item.Count - 1)
                        {
                            for (int a = 0; a < inventoryPlayer.amoSlots.Count; a++)
                            {
                                // If the ammo slot list is empty, this loop never runs and the
                                // slot keeps its item.
                                if (item.itemId == inventoryPlayer.amoSlots[a].item.itemId)
                                {
                                    break;
                                }
                                // This check is reached only when no ammo slot, up to the last
                                // one, had the same id.
                                if (a == inventoryPlayer.amoSlots.Count - 1)
                                {
                                    
                                        item = new Item();
                                        slotIcon.enabled = false;
                                    
                                }
                            }
                        }
                    }

            }
        }
    }

    public void OnDrop(PointerEventData data)
    {

        if (inventory.draggingItem)
        {
            if (inventory.dragItem.itemType == Item.ItemType.OffHand || inventory.dragItem.itemType == Item.ItemType.Weapon || inventory.dragItem.itemType == Item.ItemType.Food)
            {
                item = inventory.dragItem;
                // Both branches return the dragged stack through AddItem, then refresh the slot at
                // idSlotUpdate, then close the drag.
                inventory.AddItem(inventory.dragItem.itemId, inventory.dragItem.itemValue);
                inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                inventory.closeDraggerItem();

                slotIcon.sprite = item.itemIcon;
                slotIcon.enabled = true;
            }
            else
            {
                inventory.AddItem(inventory.dragItem.itemId, inventory.dragItem.itemValue);
                inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                inventory.closeDraggerItem();
            }
            inventory.closeTooltip();
        }
    }

}
