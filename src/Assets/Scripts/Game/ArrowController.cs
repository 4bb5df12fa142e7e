using UnityEngine;

public class ArrowController : Photon.MonoBehaviour
{
    public float damage;
    public int formId;

    void OnTriggerEnter(Collider other)
    {
        PhotonView view = other.GetComponent<PhotonView>();
        if (!photonView.isMine || view == null || view.ownerId == formId)
            return;
        if (other.CompareTag("Player"))
            view.RPC("OnDmgReceived", PhotonTargets.All, damage, formId);
        else if (other.CompareTag("Beast"))
            view.RPC("OnDamageReceived", PhotonTargets.All, damage, formId);
        else
            return;
        PhotonNetwork.Destroy(gameObject);
    }
}
