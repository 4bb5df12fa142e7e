/*
 * Once, at Start, sets the first camera found on this object or its children to clip beyond
 * distance.
 */
using UnityEngine;

public class CameraCulling : MonoBehaviour
{
    public float distance = 300;

    void Start()
    {
        GetComponentInChildren<Camera>().farClipPlane = distance;
    }
}
