/*
 * Holds the data for one item or item stack: display text, power, the stack size in itemValue, the
 * type, and wood, stone and metall costs. The full constructor loads the icon from Resources by
 * the item's name. The empty constructor leaves itemName null and itemId -1, which the inventory
 * treats as an empty slot.
 */
using System;
using UnityEngine;

[Serializable]
public class Item
{

    public string itemName;
    public int itemId = -1;
    public string itemDesc;
    public Sprite itemIcon;
    public GameObject itemModel;
    public int itemPower;
    public int itemValue;
    public ItemType itemType;
    public int wood;
    public int stone;
    public int metall;

    public Item(string name, int id, string desc, int power, int value, ItemType type, int woodPrice, int stonePrice, int metallPrice)
    {
        itemName = name;
        itemId = id;
        itemDesc = desc;
        itemPower = power;
        itemValue = value;
        itemType = type;
        itemIcon = Resources.Load<Sprite>(name);
        wood = woodPrice;
        stone = stonePrice;
        metall = metallPrice;

    }

    public Item()
    {
        
    }

    public enum ItemType
    {
        None,
        Null = None,
        OffHand,
        Weapon,
        Amo,
        Craft,
        Food,
        Chest,
        Head,
        Legs,
        Arms,
        Build,
        Shoes
    }

}
