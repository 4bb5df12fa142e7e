/*
 * Manages a slot-based inventory UI laid out over two pages. Start builds rows of five slot
 * objects, each paired by index with an entry in the parallel Item list, and then refills them
 * from PlayerPrefs. AddItem takes a copy of the item from ItemDatabase and either stacks it
 * through checkIfItemExist or puts it in the first empty entry through addItemAtEmptySlot. Either
 * way it records the touched index in idSlotUpdate so a SlotScript can be refreshed. Dragging and
 * tooltips are driven from outside through showDragItem, closeDraggerItem, showTooltip and
 * closeTooltip, and Update moves the drag icon under the pointer. A coroutine writes every entry
 * back to PlayerPrefs every four seconds, and a fully watched rewarded ad adds another row of
 * slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml;
using System;
using System.IO;
using UnityEngine.Advertisements;


public class InventoryController : MonoBehaviour {

    /// <summary>
    /// When set, Awake forces the saved row count to 10, and on first load Start also gives extra
    /// starting materials.
    /// </summary>
    public bool paidVersion;

    public GameObject slotsPrefab;
    /// <summary>
    /// Layout cursor for the next slot in the page's local units: columns step 63 to the right from
    /// -107, and rows step 63 down from 117. Start and AddSlots share it, so new rows continue
    /// where the last one ended.
    /// </summary>
    private int x = -107;
    private int y = 117;

    public GameObject[] pages;
    public GameObject[] pageButtons;
    public Text pageName;

    /// <summary>
    /// Index into pages that new slots are parented to; it switches to 1 once the fifth row is laid
    /// out.
    /// </summary>
    private int idPage;

    /// <summary>
    /// Slots and Item are parallel: the slot whose slotNumber is k shows Item[k], and both lists
    /// grow together in Start and AddSlots.
    /// </summary>
    public List<GameObject> Slots = new List<GameObject>();
    public List<Item> Item = new List<Item>();
    private ItemDatabase database;
    public PlayerAmoSlot amoSlot;

    public MainCanvas vas;
    public GameObject dragtItemGameObject;
    public GameObject tolltip;
    public bool draggingItem;
    public Item dragItem;
    public int indexOfDraggedItem;
    public GameObject upItemPrefab;
    public Transform mainCanvas;
    public RectTransform Canvas;

    public int slot_FromID;
    private bool dragLayer;

    public GameObject GIFT;
    public GameObject[] giftIcons;

    public bool menuInventory;

    public GameObject[] slotsClose;

    public MyLanguageManager localManager;

    /// <summary>
    /// Number of five-slot rows, read from PlayerPrefs "slotsCount" (default 5) by
    /// UpdateCloseSlots.
    /// </summary>
    private int slotsCount;
    /// <summary>
    /// Running slot number handed to each new SlotScript; after layout it equals Slots.Count.
    /// </summary>
    private int slotamount;
    /// <summary>
    /// Row index of the last row built in Start, reused by AddSlots when naming new slots.
    /// </summary>
    private int slotName;
    /// <summary>
    /// Makes the switch to the second page happen only once.
    /// </summary>
    private bool nextPage;
    private bool isFull;

    /// <summary>
    /// Index of the Item entry most recently filled or grown by the add methods, used to pick which
    /// SlotScript to refresh.
    /// </summary>
    public int idSlotUpdate;

    void Awake()
    {


        // Paid builds always get ten rows; otherwise the gift panel shows until OnCloseGift stores
        // FirstOpenInv as 0.
        if (paidVersion)
            PlayerPrefs.SetInt("slotsCount", 10);
        else if (PlayerPrefs.GetInt("FirstOpenInv", 1) > 0)
            GIFT.SetActive(true);



        // Runs in Awake so slotsCount is already known when Start builds the slots.
        UpdateCloseSlots();

        // The second page is switched on briefly and hidden again half a second later by
        // PageUpdate.
        pages[1].SetActive(true);
        StartCoroutine(PageUpdate());
    }

    private IEnumerator PageUpdate()
    {
        yield return new WaitForSeconds(0.5f);
        pages[1].SetActive(false);
    }



    public void OnGiveGift()
    {
        if (PlayerPrefs.GetInt("Girl") > 0)
            giftIcons[1].SetActive(true);
        else
            giftIcons[0].SetActive(true);
    }

    public void OnCloseGift()
    {
        GIFT.SetActive(false);
        // Gives ten of item 16, a Food item. Because the amount is exactly 10, checkIfItemExist
        // sends it to an empty entry rather than onto a stack, which sets idSlotUpdate for the
        // refresh below.
        AddItem(16, 10);
        PlayerPrefs.SetInt("FirstOpenInv", 0);
        Slots[idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
    }

    /// <summary>
    /// Same page flip as OnChangePage, but only while an item is being dragged.
    /// </summary>
    public void OnChangeDragging()
    {
        if(draggingItem == true)
        {
            if (pages[0].activeInHierarchy)
            {
                pages[0].SetActive(false);
                pages[1].SetActive(true);
                pageButtons[1].SetActive(false);
                pageButtons[0].SetActive(true);
                pageName.text = "" + 2;
            }
            else
            {
                pages[1].SetActive(false);
                pages[0].SetActive(true);
                pageButtons[0].SetActive(false);
                pageButtons[1].SetActive(true);
                pageName.text = "" + 1;
            }
        }
    }

    /// <summary>
    /// Flips between the two pages, swaps which page button is shown, and writes the new page
    /// number into pageName.
    /// </summary>
    public void OnChangePage()
    {
        if (pages[0].activeInHierarchy)
        {
            pages[0].SetActive(false);
            pages[1].SetActive(true);
            pageButtons[1].SetActive(false);
            pageButtons[0].SetActive(true);
            pageName.text = "" + 2;
        }
        else
        {
            pages[1].SetActive(false);
            pages[0].SetActive(true);
            pageButtons[0].SetActive(false);
            pageButtons[1].SetActive(true);
            pageName.text = "" + 1;
        }  
    }

    void Start()
    {
        slotamount = 0;

        database = GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<ItemDatabase>();

        
            // Builds slotsCount rows of five. With the default of 5 rows, rows 0–4 sit at y = 117,
            // 54, -9, -72 and -135 on the first page, giving 25 slots. After row 4 the cursor
            // resets to y = 117, and any later rows (ten in paid builds) go to the second page.
            for (int i = 0; i < slotsCount; i++)
            {
                for (int a = 0; a < 5; a++)
                {
                    GameObject slot = Instantiate(slotsPrefab);
                    slot.GetComponent<SlotScript>().slotNumber = slotamount;
                    Slots.Add(slot);
                    this.Item.Add(new Item());
                    slot.transform.SetParent(pages[idPage].transform);
                    slot.transform.SetAsFirstSibling();
                    slot.GetComponent<RectTransform>().localScale = Vector3.one;
                    slot.name = "slot" + i + "." + a;
                    slotName = i;

                    slot.GetComponent<RectTransform>().localPosition = new Vector3(x, y, 0);
                    x += 63;
                    if (a == 4)
                    {
                        x = -107;
                        if (i == 4)
                        {
                            if (nextPage == false)
                            {
                                y = 117;
                                idPage = 1;
                                nextPage = true;
                            }
                        }
                        else
                            y -= 63;

                    }
                    slotamount++;
                }
            }

            // First-load bonus: paid builds get two stacks of ten each of wood, metall and stone
            // (ids 1, 2 and 3).
            if (PlayerPrefs.GetInt("FirstLoad", 0) < 1)
            {
                if (paidVersion)
                {
                    AddItem(1, 10);
                    AddItem(1, 10);
                    AddItem(2, 10);
                    AddItem(2, 10);
                    AddItem(3, 10);
                    AddItem(3, 10);
                }
                PlayerPrefs.SetInt("FirstLoad", 1);

            }

            // The axe and pick are routed through checkIfItemExist, which stops at a matching
            // Weapon entry. So when the saved entries below are restored, a saved axe or pick
            // finds these and isn't added again.
            AddItem(0, 1);
            AddItem(4, 1);


            // Entries saved with a value of 0 are skipped. The rest are re-added through AddItem,
            // so they land by the stacking rules rather than at their saved index.
            for (int i = 0; i < Item.Count; i++)
            {
                if (PlayerPrefs.GetInt("ItemValue_" + i) > 0)
                {
                    AddItem(PlayerPrefs.GetInt("ItemId_" + i), PlayerPrefs.GetInt("ItemValue_" + i));
                }
            }
        StartCoroutine(SaveInventory());
        
    }

    /// <summary>
    /// Adds one more row of five at the current layout cursor, then stores the row count plus one
    /// and hides the matching lock overlay.
    /// </summary>
    public void AddSlots()
    {
        
            for (int i = 0; i < 5; i++)
            {
                GameObject slot = Instantiate(slotsPrefab);
                slot.GetComponent<SlotScript>().slotNumber = slotamount;
                Slots.Add(slot);
                this.Item.Add(new Item());
                slot.transform.SetParent(pages[idPage].transform);

                slot.GetComponent<RectTransform>().localScale = Vector3.one;
                slot.name = "slot" + slotName + "." + i;

                slot.GetComponent<RectTransform>().localPosition = new Vector3(x, y, 0);
                x += 63;
                if (i == 4)
                {
                    x = -107;
                    // Compares the count before the increment, so the page switch happens when the
                    // fifth row is added.
                    if (slotsCount == 4)
                    {
                        if (nextPage == false)
                        {
                            y = 117;
                            idPage = 1;
                            nextPage = true;
                        }
                    }
                    else
                        y -= 63;

                }
                slotamount++;
            }
            // Example: with 5 rows saved, 6 is stored, and UpdateCloseSlots then hides
            // slotsClose[0] to slotsClose[3].
            PlayerPrefs.SetInt("slotsCount", slotsCount + 1);

        
        UpdateCloseSlots();
    }

    private void UpdateCloseSlots()
    {

            // Each row past the second hides one lock overlay; for example, with slotsCount 5 the
            // loop hides slotsClose[0], [1] and [2].
            slotsCount = PlayerPrefs.GetInt("slotsCount", 5);
            for (int i = 2; i < slotsCount; i++)
            {
                slotsClose[i - 2].SetActive(false);
            }
    }

    void Update()
    {
        if (draggingItem)
        {
            Vector3 scale = Canvas.localScale;
            // Converts the pointer into the canvas's local space; for example, with a scale of
            // 0.5, an offset of (200, 100) places the icon at (400, 200).
            Vector3 offset = Input.mousePosition - Canvas.localPosition;

            dragtItemGameObject.GetComponent<RectTransform>().localPosition = offset / scale.x;

        }
    }

    public void showTooltip(Item item)
    {
        tolltip.SetActive(true);

        // Children 0 and 2 of the tooltip hold the name and description. For a Russian system
        // language both come from localManager by item id; otherwise the item's own text is used.
        if (Application.systemLanguage != SystemLanguage.Russian)
        {
            tolltip.transform.GetChild(0).GetComponent<Text>().text = item.itemName;
            tolltip.transform.GetChild(2).GetComponent<Text>().text = item.itemDesc;
        }
        else
        {
            localManager.SetItemText(item.itemId,tolltip.transform.GetChild(0).GetComponent<Text>(),tolltip.transform.GetChild(2).GetComponent<Text>());
        }
    }

    public void showDragItem(Item item, int slotNumber)
    {
        if (!menuInventory)
            vas.OnChangeLayer(0);


        // Records the slot the dragged item was taken from.
        indexOfDraggedItem = slotNumber;

        dragtItemGameObject.SetActive(true);

        dragItem = item;
        draggingItem = true;
        dragtItemGameObject.GetComponent<Image>().sprite = item.itemIcon;

    }

    public void closeDraggerItem()
    {
        draggingItem = false;
        dragtItemGameObject.SetActive(false);
    }


    public void closeTooltip()
    {
        tolltip.SetActive(false);
    }


    /// <summary>
    /// Stacks entries up to 10. It scans for an entry with the same id, and a non-full Craft or
    /// Food stack absorbs the amount. Any excess over 10 goes to a new empty entry, so a stack of 7
    /// plus 5 becomes 10 plus a new entry of 2. An incoming amount of exactly 10 goes straight to a
    /// new entry. A matching Weapon ends the search with nothing added. Reaching the last index on
    /// a non-matching entry or a full stack adds the amount to an empty entry.
    /// </summary>
    public void checkIfItemExist(int itemId, Item item, int value)
    {
        for (int i = 0; i < Item.Count; i++)
        {
            if (Item[i].itemId == itemId)
            {
                if (Item[i].itemType == global::Item.ItemType.Craft || Item[i].itemType == global::Item.ItemType.Food)
                {
                    if (Item[i].itemValue != 10)
                    {
                        if (value == 10)
                        {
                            addItemAtEmptySlot(item, value);
                            break;
                        }
                        Item[i].itemValue += value;
                        if (Item[i].itemValue > 10)
                        {
                            value = Item[i].itemValue - 10;
                            Item[i].itemValue = 10;
                            addItemAtEmptySlot(item, value);
                            break;
                        }
                        // idSlotUpdate is set here only when the whole amount fits in the existing
                        // stack.
                        idSlotUpdate = i;
                        break;
                    }
                    else
                    {
                        // A full stack is passed over, and the scan goes on looking for another
                        // stack with the same id.
                        if (i == Item.Count - 1)
                        {
                            addItemAtEmptySlot(item, value);
                        }
                    }
                }
                else if (Item[i].itemType == global::Item.ItemType.Weapon)
                {
                    break;
                }
            }
            else
            {
                if (i == Item.Count - 1)
                {
                    addItemAtEmptySlot(item, value);
                }
            }
        }
    }

    /// <summary>
    /// Finds the database entry with this id and works on a fresh copy from GetItem, so changing
    /// itemValue on the slot entry leaves the template unchanged. Outside the menu inventory, a
    /// pop-up icon shows the pickup, with the count displayed only for amounts above 1.
    /// </summary>
    public void AddItem(int id, int value)
    {
        for (int i = 0; i < database.items.Count; i++)
        {
            if (database.items[i].itemId == id)
            {
                // GetItem takes a list index; i is the index where the id matched.
                Item item = database.GetItem(i);

                if (!menuInventory)
                {
                    GameObject dragObject = Instantiate(upItemPrefab);
                    dragObject.transform.SetParent(mainCanvas);
                    dragObject.GetComponent<RectTransform>().localPosition = new Vector3(0, 50, 0);
                    dragObject.GetComponent<Image>().sprite = item.itemIcon;
                    if (value > 1)
                    {
                        dragObject.transform.GetChild(0).GetComponent<Text>().enabled = true;
                        dragObject.transform.GetChild(0).GetComponent<Text>().text = value.ToString();
                    }
                }
                // Amo, Craft and Food items, and items named "pick" or "axe", go through the
                // stacking and duplicate check; everything else takes a new empty entry.
                if (item.itemType == global::Item.ItemType.Amo || database.items[i].itemType == global::Item.ItemType.Craft || database.items[i].itemType == global::Item.ItemType.Food || database.items[i].itemName == "pick" || database.items[i].itemName == "axe")
                {
                    checkIfItemExist(id, item, value);
                    break;

                }
                else
                    addItemAtEmptySlot(item, value);
                
            }

        }
    }

    /// <summary>
    /// Fills the first entry whose itemName is null, which is how an entry made by the
    /// parameterless Item constructor reads as empty. If every entry is filled, the item isn't
    /// stored.
    /// </summary>
    public void addItemAtEmptySlot(Item item, int value)
    {
        for (int i = 0; i < Item.Count; i++)
        {
            if (Item[i].itemName == null)
            {
                Item[i] = item;
                this.Item[i].itemValue = value;
                idSlotUpdate = i;
                break;
            }
            if (i == Item.Count - 1)
            {
                print("huilo");
            }
        }
    }

    public void ChekForBuilding()
    {
        
    }

    /// <summary>
    /// Refreshes the slot for the entry last changed by the add methods.
    /// </summary>
    void testUpdate()
    {
        Slots[idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
    }

    public void OnOpenSlots()
    {
        // Plays the rewarded video only if Unity Ads reports it ready; the outcome arrives in
        // HandleShowResult.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Only a fully watched ad grants a new row.
                AddSlots();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }



    /// <summary>
    /// Waits four seconds and saves; Saver then restarts this coroutine, so saving repeats for as
    /// long as this component runs coroutines.
    /// </summary>
    private IEnumerator SaveInventory()
    {
        yield return new WaitForSeconds(4f);
        Saver();
    }

    private void Saver()
    {
        // Every entry is written; entries still in their default state are stored as id -1 with
        // value 0, which Start's restore skips.
        for (int i = 0; i < Item.Count; i++)
        {
            PlayerPrefs.SetInt("ItemId_" + i, Item[i].itemId);
            PlayerPrefs.SetInt("ItemValue_" + i, Item[i].itemValue);
        }
        // Ammo slots are written only for the in-game inventory, where amoSlot is used.
        if (!menuInventory)
        {
            for (int i = 0; i < amoSlot.amoSlots.Count; i++)
            {
                PlayerPrefs.SetInt("AmoId_" + i, amoSlot.amoSlots[i].item.itemId);
                PlayerPrefs.SetInt("AmoValue_" + i, amoSlot.amoSlots[i].item.itemValue);
            }
        }
        PlayerPrefs.Save();
        StartCoroutine(SaveInventory());
    }

    void LoadInventory()
    {
    }

    /// <summary>
    /// Writes the same id and value pairs as XML to Assets/Resources/Inventory.xml, with one SlotN
    /// element per entry carrying itemId and itemValue attributes, then reschedules itself after
    /// four seconds.
    /// </summary>
    private IEnumerator SaveXmlInventory()
    {
        yield return new WaitForSeconds(4);


        string filepath = "Assets/Resources/Inventory.xml";

        XmlDocument xmlDoc = new XmlDocument();
        XmlNode rootNode = null;
        if (!System.IO.File.Exists(filepath))
        {
            // Создаем корневой элемент
            rootNode = xmlDoc.CreateElement("Inventory");
            xmlDoc.AppendChild(rootNode);
        }
        else
        {
            //  Открываем документ
            xmlDoc.Load(filepath);
            // Делаем корневым элементом - первый элемент документа
            rootNode = xmlDoc.DocumentElement;
        }

        // Drops the previous slot elements so the file holds only the current entries.
        rootNode.RemoveAll();

        for (int i = 0; i < Item.Count; i++)
        {
            XmlElement elmNew = xmlDoc.CreateElement("Slot" + i);
            XmlAttribute itemId = xmlDoc.CreateAttribute("itemId");
            XmlAttribute itemValue = xmlDoc.CreateAttribute("itemValue");
            itemId.Value = (this.Item[i].itemId).ToString();
            itemValue.Value = (this.Item[i].itemValue).ToString();
            elmNew.SetAttributeNode(itemId);
            elmNew.SetAttributeNode(itemValue);

            rootNode.AppendChild(elmNew);
        }



        // Сохраняем документ
        xmlDoc.Save(filepath);

        StartCoroutine(SaveXmlInventory());

    }


}

/// <summary>
/// Serializable record of one saved slot: its slot number, serialized as the XML attribute "Slot",
/// plus an item id and a count.
/// </summary>
[Serializable]
public class SaveItem
{
    [System.Xml.Serialization.XmlAttribute("Slot")]
    public int slotId;
    public int id;
    public int count;
}
