using UnityEngine;

/// <summary>
/// Sound effect player on its AudioSource. Starts muted when the saved "soundschool" setting is 0
/// (also when unsaved, as MainManager then writes 0). The plays do nothing while there is none.
/// </summary>
public class AudioControl : MonoBehaviour
{
    public static AudioSource Audio_Source;

    void Awake()
    {
        Audio_Source = GetComponent<AudioSource>();
        Audio_Source.mute = PlayerPrefs.GetInt("soundschool") == 0;
    }

    public static void AudioPlay(AudioClip _Clip)
    {
        if (Audio_Source && _Clip)
            Audio_Source.PlayOneShot(_Clip);
    }

    public static void AudioPlay(AudioClip _Clip, float _Volume)
    {
        if (Audio_Source && _Clip)
            Audio_Source.PlayOneShot(_Clip, _Volume);
    }
}
