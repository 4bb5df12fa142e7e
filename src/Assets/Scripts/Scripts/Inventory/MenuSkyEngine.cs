using UnityEngine;

public class MenuSkyEngine : MonoBehaviour
{
    public float Speed;
	// Use this for initialization
	void Start ()
	{
        Speed = Random.Range(2f, 5f);
	}
	
	// Update is called once per frame
	void Update ()
	{
        transform.Translate(Vector3.forward * Time.deltaTime * Speed);
        if (transform.localPosition.x >= 2000f)
	    {
	        transform.localPosition = new Vector3(-2000f, transform.localPosition.y, transform.localPosition.z);
	        Speed = Random.Range(2f, 5f);
        }
	}
}
