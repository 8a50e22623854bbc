/*
 * A name and an audio clip held together so they can be edited as one Inspector entry.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
}
