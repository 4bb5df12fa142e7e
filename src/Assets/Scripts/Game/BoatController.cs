/*
 * Once StartMove sets move, each frame moves the object forward by speed units per second.
 */
using UnityEngine;

public class BoatController : MonoBehaviour
{
    public bool move;
    public int targetLevel;
    public float speed = 5;

    public void StartMove()
    {
        move = true;
    }

    void Update()
    {
        if (move)
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }
}
