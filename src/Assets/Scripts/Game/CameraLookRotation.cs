/*
 * Turns every frame to match the main camera's rotation, and fills the health bar as hp / 100, so
 * 50 hp shows half.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraLookRotation : MonoBehaviour
{
    public Image hpBar;

    void Update()
    {
        if (Camera.main != null)
            transform.rotation = Camera.main.transform.rotation;
    }

    public void UpdateHpBar(float hp)
    {
        hpBar.fillAmount = hp / 100;
    }
}
