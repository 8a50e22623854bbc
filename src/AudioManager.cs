/*
 * Plays a named sound once through the AudioSource on its object. The last AudioManager to wake
 * becomes Instance, and a name not in sounds plays nothing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance { get; private set; }

    [SerializeField] private Sound[] sounds;
    private AudioSource audioSource;

    private void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlaySFX(string name)
    {
        foreach (Sound sound in sounds)
        {
            if (sound.name == name)
            {
                audioSource.PlayOneShot(sound.clip);
                return;
            }
        }
    }
}
