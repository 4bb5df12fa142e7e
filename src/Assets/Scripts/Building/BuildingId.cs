/*
 * SetId gives each building the next number from a shared counter, starting at 1.
 */
using UnityEngine;

public class BuildingId : MonoBehaviour
{
    static int lastId;
    public int id;

    public void SetId()
    {
        id = ++lastId;
    }
}
