/*
 * Spawns networked creatures around this object, and only the client that owns the parent
 * PhotonView does so. Each attempt puts the spawner at a random point and aims a ray. A creature
 * is only created where the ray lands on an "Arena" surface far enough from the player and near
 * the NavMesh. Spawning keeps retrying once per physics step until beastCount reaches MaxBeast,
 * and BeastDeCount restarts it after a death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpawnController : MonoBehaviour {

    public string[] beastPrefab;
    public int MaxBeast;
    public int beastCount;
    public Transform playerPos;
    float playerDistance;
    Transform spawnerPos;
    Vector3 randomPos;
    float randomValueX;
    float randomValueZ;
    PhotonView pv;

     void Start()
    {
        spawnerPos = GetComponent<Transform>();
        pv = GetComponentInParent<PhotonView>();
        if (pv.isMine)
        {
            StartCoroutine(UpdateSpawn());
        }
    }

    IEnumerator UpdateSpawn()
    {
        playerDistance = Vector3.Distance(playerPos.position, transform.position);
        
        if (beastCount < MaxBeast)
        {
            // Attempts can fail, so this retries once per physics step until the count is reached.
            while (MaxBeast > beastCount)
            {
                yield return new WaitForFixedUpdate();
                Spawn();
            }
            
        }

    }

    void Spawn()
    {
        randomValueX = Random.Range(-50f, 50f);
        randomValueZ = Random.Range(-50f, 50f);
        // The spawner moves to a random local point within 50 units on x and z at height 20, with
        // a random rotation, before casting the ray.
        spawnerPos.localPosition = new Vector3(randomValueX, 20, randomValueZ);
        spawnerPos.localRotation = Random.rotation;
        // The integer Range excludes its upper bound, so the index always fits beastPrefab.
        int prefabId = Random.Range(0, beastPrefab.Length);
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            if (hit.collider.gameObject.tag == "Arena")
            {
                // A spawn needs more than 25 units from the player and a NavMesh edge within 1
                // unit of the hit point.
                if (Vector3.Distance(playerPos.position, hit.point) > 25f)
                {
                    NavMeshHit navHit;
                    NavMesh.FindClosestEdge(hit.point, out navHit, 1);
                    if (navHit.hit)
                    {
                        PhotonNetwork.Instantiate(beastPrefab[prefabId], navHit.position, Quaternion.identity, 0);
                        beastCount++;
                    }
                }
            }       
        }
        

    }
    /// <summary>
    /// Lowers the count and restarts spawning to refill up to MaxBeast.
    /// </summary>
    public void BeastDeCount()
    {
        beastCount--;
        StartCoroutine(UpdateSpawn());
    }
    
}
