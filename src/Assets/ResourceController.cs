/*
 * Gives each resource a random whole amount from 5 to 10 at start.
 */
using UnityEngine;

public class ResourceController : MonoBehaviour {
    public float resCount;
	void Start () {
        resCount = Random.Range(5, 11);
	}
}
