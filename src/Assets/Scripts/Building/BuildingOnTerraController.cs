/*
 * Turns off every collider of the object and its active children on Awake. The DisableComponent
 * RPC turns them back on and disables this script.
 */
using UnityEngine;

public class BuildingOnTerraController : MonoBehaviour
{
    public bool canBuild;

    //.placing - the building does not block the aim
    void Awake()
    {
        SetColliders(false);
    }

    [PunRPC]
    public void DisableComponent()
    {
        SetColliders(true);
        enabled = false;
    }

    void SetColliders(bool on)
    {
        foreach (Collider col in GetComponentsInChildren<Collider>())
            col.enabled = on;
    }
}
