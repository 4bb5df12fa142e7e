/*
 * Each inventory slot shows inventory.Item[slotNumber] and moves items by drag and drop. Dragging
 * lifts the item into the inventory's drag state and records the source in slot_FromID. Dropping
 * on another slot either places the item or swaps it with the occupant, sending that occupant back
 * to the source slot. SlotUpdate redraws from the inventory array, so each write to that array
 * needs a SlotUpdate call on the affected slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SlotScript : MonoBehaviour, IDropHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public Item item;
    public int slotNumber;
    Image itemImage;
    InventoryController inventory;
    Text itemAmo;

    // Use this for initialization
    void Start () {
        inventory = GetComponentInParent<InventoryController>();
        // Expects child 0 to hold the icon Image and child 1 the count Text.
        itemAmo = gameObject.transform.GetChild(1).GetComponent<Text>();
        itemImage = gameObject.transform.GetChild(0).GetComponent<Image>();
        SlotUpdate();
    }

    /// <summary>
    /// Copies the inventory entry into item and shows its icon. Amo, Craft, Food, OffHand and Build
    /// also show their itemValue as a count.
    /// </summary>
    public void SlotUpdate()
    {
        if (inventory.Item[slotNumber].itemType != Item.ItemType.Null)
        {
            itemAmo.enabled = false;
            item = inventory.Item[slotNumber];
            itemImage.enabled = true;
            itemImage.sprite = inventory.Item[slotNumber].itemIcon;
            if (inventory.Item[slotNumber].itemType == Item.ItemType.Amo)
            {
                itemAmo.enabled = true;
                itemAmo.text = "" + inventory.Item[slotNumber].itemValue;
            }
            if (inventory.Item[slotNumber].itemType == Item.ItemType.Craft)
            {
                itemAmo.enabled = true;
                itemAmo.text = "" + inventory.Item[slotNumber].itemValue;
            }
            if (inventory.Item[slotNumber].itemType == Item.ItemType.Food)
            {
                itemAmo.enabled = true;
                itemAmo.text = "" + inventory.Item[slotNumber].itemValue;
            }
            if (inventory.Item[slotNumber].itemType == Item.ItemType.OffHand)
            {
                itemAmo.enabled = true;
                itemAmo.text = "" + inventory.Item[slotNumber].itemValue;
            }
            if (inventory.Item[slotNumber].itemType == Item.ItemType.Build)
            {
                itemAmo.enabled = true;
                itemAmo.text = "" + inventory.Item[slotNumber].itemValue;
            }
            
        }
        else
        {
            item = new Item();
            itemAmo.enabled = false;
            itemImage.enabled = false;
        }
        // An item with value 0 or less is shown as empty, whatever its type.
        if (item.itemValue <= 0)
        {
            item = new Item();
            itemAmo.enabled = false;
            itemImage.enabled = false;
        }

    }

    public void OnPointerDown(PointerEventData data)
    {
    }
    public void OnPointerUp(PointerEventData data)
    {

    }

    /// <summary>
    /// Only a slot whose entry has a name starts a drag. The slot is cleared immediately, so the
    /// item exists only as dragItem until it is dropped.
    /// </summary>
    public void OnDrag(PointerEventData data)
    {
        if (inventory.Item[slotNumber].itemName != null)
        {  
                inventory.showDragItem(inventory.Item[slotNumber], slotNumber);
                inventory.slot_FromID = slotNumber;
                inventory.Item[slotNumber] = new Item();
                SlotUpdate();
                inventory.showTooltip(inventory.dragItem);
        }
        
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (inventory.draggingItem)
        {
            // An occupied target swaps: its item goes to the source slot, the dragged item comes
            // here, and both slots are redrawn.
            if (item.itemType != Item.ItemType.Null)
            {
                inventory.Item[inventory.slot_FromID] = inventory.Item[slotNumber];
                inventory.Item[slotNumber] = inventory.dragItem;
                inventory.closeDraggerItem();
                inventory.Slots[inventory.slot_FromID].GetComponent<SlotScript>().SlotUpdate();
                SlotUpdate();
            }
            else
            {
                // An empty target just takes the dragged item.
                inventory.Item[slotNumber] = inventory.dragItem;
                inventory.closeDraggerItem();
                SlotUpdate();
            }
            inventory.closeTooltip();
        }
    }

    /// <summary>
    /// Writes the dragged item back to its source slot but does not redraw that slot.
    /// </summary>
    public void MoveBack()
    {
        inventory.Item[inventory.slot_FromID] = inventory.dragItem;
    }

}
