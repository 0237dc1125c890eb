using UnityEngine;
using BrireLio.GameDevKit.GameController;

/// <summary>
/// The session's sound player: a looping music source and a source for single sounds, kept across scene loads
/// </summary>
public class GDK_SFXController : MonoBehaviour
{
    #region Declarations
    public static GDK_SFXController Instance;

    [SerializeField] private AudioSource MusicSource;
    [SerializeField] private AudioSource SoundSource;
    [Tooltip("One clip for each SoundType, in its order")]
    [SerializeField] private AudioClip[] Sounds;
    #endregion

    #region Unity API
    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        MusicSource.loop = true;
        MusicSource.Play();
    }
    #endregion

    #region Sounds
    /// <summary>
    /// Plays the sound of this type once
    /// </summary>
    public void PlaySingleSFX(SoundType type)
    {
        SoundSource.PlayOneShot(Sounds[(int)type]);
    }

    public void StopMusicLoop()
    {
        MusicSource.Stop();
    }

    public void PauseMusicLoop()
    {
        MusicSource.Pause();
    }

    public void ResumMusicLoop()
    {
        MusicSource.UnPause();
    }
    #endregion
}
