/*
 * Builds a list from the first five child HotSlot components when the hot bar starts. Each
 * OnOpenHot call fires an animator trigger that opens or closes the bar, and the close flag
 * records which state the bar is in. Closing the bar also hides the change field if it is showing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HotBar : MonoBehaviour {

    public Animator anim;
    public List<HotSlot> slots = new List<HotSlot>();
    public GameObject ChangeField;
    public bool close;

	// Use this for initialization
	void Start () {
        // The first five children must each carry a HotSlot, because GetChild throws when there
        // are fewer than five children.
        for(int i = 0; i < 5; i++)
        {
            slots.Add(transform.GetChild(i).GetComponent<HotSlot>());
        }
	}

    public void OpenChangeField()
    {
        ChangeField.SetActive(true);
    }

    public void OnOpenHot()
    {
        // When close is false the bar is open, so this call closes it, and every call flips the
        // flag.
        if (!close)
        {
            anim.SetTrigger("CloseHot");
            if (ChangeField.activeInHierarchy)
                ChangeField.SetActive(false);
            close = true;
        }
        else
        {
            anim.SetTrigger("OpenHot");
            close = false;
        }
    }

    public void OnCloseHotForInventory()
    {
        
    }

}
