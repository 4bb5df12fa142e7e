/*
 * Builds the master list of item templates in Awake and hands out copies through GetItem. Ids run
 * from 0 to 44 in list order, so each id equals its list index. This matters because
 * InventoryController passes a list index to GetItem. Because GetItem returns a fresh Item,
 * per-slot changes such as stack counts never alter the templates.
 */
using System.Collections.Generic;
using UnityEngine;



public class ItemDatabase : MonoBehaviour {

    /// <summary>
    /// Templates, looked up by position; filled in Awake so the list is ready before Start methods
    /// that look it up run.
    /// </summary>
    public List<Item> items = new List<Item>();


    /// <summary>
    /// Constructor arguments are name, id, description, power, value and type, followed by wood,
    /// stone and metall costs. The name also selects the icon loaded from Resources, so an entry
    /// with no sprite of the same name ends up with a null itemIcon.
    /// </summary>
    void Awake()
    {
        // The axe (id 0) and pick (id 4) are Weapons that the inventory adds at every start unless
        // a copy is already present.
        items.Add(new Item("axe", 0, "Heavy axe. Cuts trees.", 10, 1, Item.ItemType.Weapon, 0, 0, 0));
        // The Craft materials wood, metall and stone (ids 1–3) stack up to 10 in the inventory,
        // and their names match the three cost fields.
        items.Add(new Item("wood", 1, "Used in crafting", 25, 1, Item.ItemType.Craft, 0, 0, 0));
        items.Add(new Item("metall", 2, "Used in crafting", 25, 1, Item.ItemType.Craft, 0, 0, 0));
        items.Add(new Item("stone", 3, "Used in crafting", 25, 1, Item.ItemType.Craft, 0, 0, 0));
        items.Add(new Item("pick", 4, "Just a pick. Good for mining stone and metals", 10, 1, Item.ItemType.Weapon, 0, 0, 0));
        items.Add(new Item("raw meat", 5, "Cook it on fire!", 20, 1, Item.ItemType.Food, 0, 0, 0));
        items.Add(new Item("bow", 6, "A solid bow. Good for hunting. Uses arrows to shoot.", 30, 1, Item.ItemType.Weapon, 50, 0, 0));
        items.Add(new Item("simple sword", 7, "Rusty sword. It's okay to hunt with it.", 34, 1, Item.ItemType.Weapon, 30, 50, 0));
        items.Add(new Item("crossbow", 8, "A nice crossbow. Uses bolts to shoot.", 34, 1, Item.ItemType.Weapon, 10, 0, 5));
        items.Add(new Item("glass bow", 9, "Awesome bow! Use it for hunting!", 70, 55, Item.ItemType.Weapon, 100, 75, 50));
        items.Add(new Item("glass axe", 10, "Heavy AXE!", 70, 1, Item.ItemType.Weapon, 50, 50, 75));
        items.Add(new Item("runic sword", 11, "Mysterious sword! Perfect for hunting!", 60, 1, Item.ItemType.Weapon, 30, 50, 100));
        items.Add(new Item("bonfire", 12, "Cook meat on it.", 20, 1, Item.ItemType.OffHand, 10, 5, 0));
        items.Add(new Item("torch", 13, "A flash of light in the darkest night.", 20, 1, Item.ItemType.OffHand, 1, 0, 0));
        // The two ammo entries start with a value of 10, where most other items start at 1.
        items.Add(new Item("arrows", 14, "Wooden arrows, nothing special.", 20, 10, Item.ItemType.Amo, 20, 0, 0));
        items.Add(new Item("bolts", 15, "Ammo for your crossbow.", 20, 10, Item.ItemType.Amo, 10, 0, 0));
        items.Add(new Item("grilled meat", 16, "Oh, god. So delicious!", 80, 1, Item.ItemType.Food, 0, 0, 0));
        items.Add(new Item("base", 17, "A base for your house.", 20, 1, Item.ItemType.OffHand, 0, 30, 0));
        items.Add(new Item("wall", 18, "Place them on base.", 20, 1, Item.ItemType.OffHand, 0, 30, 0));
        items.Add(new Item("wall with window", 19, "Place them on base.", 70, 1, Item.ItemType.OffHand, 0, 30, 0));
        items.Add(new Item("wall with door", 20, "Place them on base.", 70, 1, Item.ItemType.OffHand, 0, 30, 0));
        items.Add(new Item("door", 21, "Place it in wall with door.", 70, 1, Item.ItemType.OffHand, 10, 0, 0));
        items.Add(new Item("roof", 22, "Place it on walls.", 70, 1, Item.ItemType.OffHand, 30, 0, 0));
        items.Add(new Item("fence", 23, "Simple fence. Keeps animals away.", 70, 1, Item.ItemType.OffHand, 10, 0, 0));
        items.Add(new Item("gate", 24, "Entering point to your farm.", 70, 1, Item.ItemType.OffHand, 5, 0, 0));
        items.Add(new Item("farm", 25, "Grow vegetables.", 70, 1, Item.ItemType.OffHand, 25, 0, 0));
        items.Add(new Item("cote", 26, "Your animals will live in there.", 70, 1, Item.ItemType.OffHand, 50, 50, 25));
        items.Add(new Item("table", 27, "Wooden table, pretty cool.", 70, 1, Item.ItemType.OffHand, 35, 0, 0));
        items.Add(new Item("chair", 28, "Wooden chair, very cozy.", 70, 1, Item.ItemType.OffHand, 25, 0, 0));
        items.Add(new Item("bed", 29, "Good night, sweet dreams. Save your progress.", 70, 1, Item.ItemType.OffHand, 50, 0, 0));
        items.Add(new Item("cupboard", 30, "Pretty solid cupboard.", 70, 1, Item.ItemType.OffHand, 5, 0, 0));
        items.Add(new Item("couch", 31, "Comfortable place to lay on.", 70, 1, Item.ItemType.OffHand, 5, 0, 0));
        items.Add(new Item("raft", 32, "Pretty slow, but still you can travel on it.", 70, 1, Item.ItemType.OffHand, 50, 0, 0));
        items.Add(new Item("boat", 33, "You can travel on it to far far lands!", 70, 1, Item.ItemType.OffHand, 250, 0, 0));
        items.Add(new Item("ship", 34, "Good lord, amazing ship!", 70, 1, Item.ItemType.OffHand, 200, 50, 50));
        items.Add(new Item("simple boots", 35, "Simple boots.", 20, 1, Item.ItemType.Shoes, 50, 50, 0));
        items.Add(new Item("simple pants", 36, "Simple pants.", 20, 1, Item.ItemType.Legs, 50, 50, 0));
        items.Add(new Item("simple gloves", 37, "Simple gloves.", 20, 1, Item.ItemType.Arms, 25, 25, 0));
        items.Add(new Item("simple armour", 38, "Simple armour.", 20, 1, Item.ItemType.Chest, 75, 75, 0));
        items.Add(new Item("simple helmet", 39, "Simple helmet.", 20, 1, Item.ItemType.Head, 50, 50, 0));
        items.Add(new Item("glass boots", 40, "Super cool boots!", 40, 1, Item.ItemType.Shoes, 50, 50, 100));
        items.Add(new Item("glass pants", 41, "Super cool pants!", 40, 1, Item.ItemType.Legs, 50, 50, 100));
        items.Add(new Item("glass gloves", 42, "Super cool gloves!", 40, 1, Item.ItemType.Arms, 25, 50, 75));
        items.Add(new Item("glass armour", 43, "Super cool armour!", 40, 1, Item.ItemType.Chest, 75, 75, 150));
        items.Add(new Item("glass helmet", 44, "Super cool helmet!", 40, 1, Item.ItemType.Head, 50, 50, 100));


    }

    /// <summary>
    /// Returns a new Item built from the template at list index id, or null when the index is out
    /// of range. The copy reloads its icon by name through the constructor.
    /// </summary>
    public Item GetItem(int id)
    {
        if (id >= 0 && id < items.Count)
        {
            return new Item(items[id].itemName, items[id].itemId, items[id].itemDesc, items[id].itemPower, items[id].itemValue, items[id].itemType, items[id].wood, items[id].stone, items[id].metall);
        }
        return null;
    }
    
}
