/*
 * While change is true, copies the settings slider's value into the global listener volume every
 * frame. Setting change to false ends the loop at its next check.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AudioController : MonoBehaviour
{
    public Slider audioSlider;
    public bool change;

    //.settings view open - slider sets the volume
    public void StartUpdateAudio()
    {
        change = true;
        StartCoroutine(UpdateAudio());
    }

    IEnumerator UpdateAudio()
    {
        while (change)
        {
            AudioListener.volume = audioSlider.value;
            yield return null;
        }
    }
}
