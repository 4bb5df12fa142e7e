/*
 * Switches the screen between the main canvas and the inventory canvas. Multitouch is turned off
 * while the inventory is open and turned back on when it closes. OnChangeLayer shows one inventory
 * layer at a time and enlarges that layer's button, using idLayer to track the current layer. The
 * inventoryButtons and inventoryLayers arrays are indexed in parallel.
 */
using UnityEngine;

public class MainCanvas : MonoBehaviour {

    private Canvas mainCan;
    public HotBar bar;
    public Canvas inventoryCanvas;
    public GameObject[] inventoryButtons;
    public GameObject[] inventoryLayers;
    private int idLayer;

	// Use this for initialization
	void Start () {
        mainCan = GetComponent<Canvas>();
	}

    public void OnInventoryOpen()
    {
        Input.multiTouchEnabled = false;
        mainCan.enabled = false ;
        bar.OnCloseHotForInventory();
        inventoryCanvas.enabled = true;
    }

    public void OnInventoryClose()
    {
        Input.multiTouchEnabled = true;
        mainCan.enabled = true;
        inventoryCanvas.enabled = false;
    }

    /// <summary>
    /// The id must be a valid index into both arrays. Because idLayer starts at 0, layer 0 is
    /// treated as the one shown first.
    /// </summary>
    public void OnChangeLayer(int id)
    {
        inventoryLayers[idLayer].SetActive(false);
        // The previously selected button shrinks back to 70x50, while the newly selected one grows
        // to 85x60.
        inventoryButtons[idLayer].GetComponent<RectTransform>().sizeDelta = new Vector2(70, 50);
        idLayer = id;
        inventoryButtons[id].GetComponent<RectTransform>().sizeDelta = new Vector2(85, 60);
        inventoryLayers[id].SetActive(true);
    }







}
