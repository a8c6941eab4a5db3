using UnityEngine;

/// <summary>
/// Music player on its AudioSource; the clip it starts with is the main music. Starts muted when
/// the saved "music" setting is 0. ResetBGM does nothing while there is none.
/// </summary>
public class BGMControl : MonoBehaviour
{
    public static AudioSource Audio_Source;

    static AudioClip MainBGM;

    void Awake()
    {
        Audio_Source = GetComponent<AudioSource>();
        Audio_Source.mute = PlayerPrefs.GetInt("music") == 0;
        MainBGM = Audio_Source.clip;
    }

    void Start()
    {
        ResetBGM();
    }

    /// <summary>
    /// Goes back to the main music from the start.
    /// </summary>
    public static void ResetBGM()
    {
        if (Audio_Source)
        {
            Audio_Source.clip = MainBGM;
            Audio_Source.Play();
        }
    }
}
