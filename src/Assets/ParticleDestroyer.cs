using UnityEngine;

public class ParticleDestroyer : MonoBehaviour {
    ParticleSystem system;

	// Use this for initialization
	void Start () {
        system = GetComponent<ParticleSystem>();
    }
	
	// Update is called once per frame
	void Update () {
        if (system.isStopped)
        {
            Destroy(this.gameObject);
        }
	}
}
