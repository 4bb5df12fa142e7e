using UnityEngine;

public class ArrowController : Photon.MonoBehaviour
{
    public float damage;
    public int formId;

    void OnTriggerEnter(Collider other)
    {
        if (!photonView.isMine || other.GetComponent<PhotonView>() == null || other.GetComponent<PhotonView>().ownerId == formId)
            return;
        if (other.CompareTag("Player"))
            other.GetComponent<PhotonView>().RPC("OnDmgReceived", PhotonTargets.All, damage, formId);
        else if (other.CompareTag("Beast"))
            other.GetComponent<PhotonView>().RPC("OnDamageReceived", PhotonTargets.All, damage, formId);
        else
            return;
        PhotonNetwork.Destroy(gameObject);
    }
}
