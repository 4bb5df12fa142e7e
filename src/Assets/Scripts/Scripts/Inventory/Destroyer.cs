using UnityEngine;

public class Destroyer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    public void Destr()
    {
        Destroy(gameObject);
    }

}
