/*
 * Awake stores this component in the static Instance and caches the AudioSource, so PlayEffect and
 * StopEffect need Awake to have run; PlayEffect does nothing while GameData's Voice is 0,
 * otherwise it plays at VoiceVolume.
 */
using UnityEngine;

/// <summary>
/// Plays the sound effects from Resources/Sound on this object's AudioSource.
/// </summary>
public class Sound : MonoBehaviour
{
    public static Sound Instance;

    private AudioSource audioSource;

    void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayEffect(string name, bool loop = false)
    {
        if (GameData.Instance.Voice == 0)
        {
            return;
        }
        audioSource.clip = Resources.Load<AudioClip>("Sound/" + name);
        audioSource.loop = loop;
        audioSource.volume = GameData.Instance.VoiceVolume;
        audioSource.Play();
    }

    public void StopEffect()
    {
        audioSource.Stop();
    }
}
