/*
 * Moves an object forward at a random 2 to 5 units per second, looping it between two depths.
 */
using UnityEngine;

public class SkyEngine : MonoBehaviour {
	public float Speed;

    void Start()
    {
        Speed = Random.Range(2f, 5f);
    }

	void Update () {
        transform.Translate(Vector3.forward * Time.deltaTime * Speed);
        // On reaching local z 2600 the object jumps back to -1600 and picks a new speed.
        if(transform.localPosition.z >= 2600)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1600f);
            Speed = Random.Range(2f, 5f);
        }
    }
}
