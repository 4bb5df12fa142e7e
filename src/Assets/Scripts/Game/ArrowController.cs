/*
 * On a trigger hit, only the arrow's owning client acts: a Player or Beast not owned by the
 * shooter gets an RPC with damage and shooter id, then the arrow is network-destroyed; other hits
 * are ignored.
 */
using UnityEngine;

public class ArrowController : Photon.MonoBehaviour
{
    public float damage;
    public int fromId;

    void OnTriggerEnter(Collider other)
    {
        PhotonView view = other.GetComponent<PhotonView>();
        if (!photonView.isMine || view == null || view.ownerId == fromId)
            return;
        if (other.CompareTag("Player"))
            view.RPC("OnDmgReceived", PhotonTargets.All, damage, fromId);
        else if (other.CompareTag("Beast"))
            view.RPC("OnDamageReceived", PhotonTargets.All, damage, fromId);
        else
            return;
        PhotonNetwork.Destroy(gameObject);
    }
}
