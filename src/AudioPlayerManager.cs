/*
 * Keeps a single music object alive across scene loads, destroying later copies in Awake. Start
 * then publishes its two audio sources through static fields, stops the second and plays the first
 * unless the saved "music" value is 1.
 */
using UnityEngine;

public class AudioPlayerManager : MonoBehaviour
{
    private static AudioPlayerManager instance;
    public GameObject bgSound;
    public GameObject bgSound2;
    public static AudioSource bgAudio;
    public static AudioSource bgAudio2;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            if (instance != this)
            {
                Destroy(this.gameObject);
            }
        }
    }
    void Start()
    {
        bgAudio = bgSound.GetComponent<AudioSource>();
        bgAudio2 = bgSound2.GetComponent<AudioSource>();
        bgAudio2.Stop();
        // A missing key reads as 0, so music plays by default.
        if (PlayerPrefs.GetInt("music") != 1)
        {
            bgAudio.Play();
        }
        else
        {
            bgAudio.Stop();
        }
    }
}
