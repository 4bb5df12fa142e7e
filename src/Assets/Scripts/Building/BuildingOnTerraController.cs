using UnityEngine;

public class BuildingOnTerraController : MonoBehaviour
{
    public bool canBuild;

    //.placing - the building does not block the aim
    void Awake()
    {
        foreach (Collider col in GetComponentsInChildren<Collider>())
            col.enabled = false;
    }

    [PunRPC]
    public void DisableComponent()
    {
        foreach (Collider col in GetComponentsInChildren<Collider>())
            col.enabled = true;
        enabled = false;
    }
}
