/*
 * Each damage RPC records the attacker once in asists and subtracts dmg. At 0 hp or below the
 * beast is dead and ignores later hits. Only the owner's client then asks the spawner under "me"
 * to count one beast less.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeastController : Photon.MonoBehaviour
{
    public float hp = 100;
    public bool isDie;
    public List<int> asists = new List<int>();

    [PunRPC]
    public void OnDamageReceived(float dmg, int who)
    {
        if (isDie)
            return;
        if (!asists.Contains(who))
            asists.Add(who);
        hp -= dmg;
        if (hp <= 0)
        {
            isDie = true;
            //.owner's spawner spawns again
            if (photonView.isMine)
                GameObject.Find("me").GetComponentInChildren<SpawnController>().BeastDeCount();
        }
    }
}
