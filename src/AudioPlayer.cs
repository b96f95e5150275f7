using UnityEngine;
using Welnora.Jump;

/// <summary>
/// Plays the game's sounds and its music, each through its own AudioSource; clips holds one clip
/// per GameSound, in the enum's order. The mute states are kept in PlayerPrefs, and an ad mutes
/// the music for as long as it shows.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    private const string SoundMuteKey = "SoundMute";
    private const string MusicMuteKey = "MusicMute";

    public static AudioPlayer Instance { get; private set; }

    public AudioClip[] clips;

    private AudioSource _soundSource;
    private AudioSource _musicSource;
    private bool _isMusicTemporaryMuted;

    public bool SoundMute
    {
        get { return PlayerPrefs.GetInt(SoundMuteKey, 0) != 0; }
    }

    public bool MusicMute
    {
        get { return PlayerPrefs.GetInt(MusicMuteKey, 0) != 0; }
    }

    private void Awake()
    {
        Instance = this;
        _soundSource = gameObject.AddComponent<AudioSource>();
        _musicSource = gameObject.AddComponent<AudioSource>();
        _musicSource.loop = true;
        UpdateMute();
    }

    /// <summary>
    /// A looped sound plays until the next looped one or until sounds are muted.
    /// </summary>
    public void PlaySound(GameSound sound, bool loop = false)
    {
        if (SoundMute)
        {
            return;
        }
        if (loop)
        {
            _soundSource.clip = clips[(int)sound];
            _soundSource.loop = true;
            _soundSource.Play();
        }
        else
        {
            _soundSource.PlayOneShot(clips[(int)sound]);
        }
    }

    /// <summary>
    /// Muted music still plays, silently, so unmuting brings it back.
    /// </summary>
    public void PlayMusic(GameSound music)
    {
        _musicSource.clip = clips[(int)music];
        _musicSource.Play();
    }

    public void MuteSounds(bool mute)
    {
        PlayerPrefs.SetInt(SoundMuteKey, mute ? 1 : 0);
        if (mute)
        {
            _soundSource.Stop();
        }
        UpdateMute();
    }

    public void MuteMusic(bool mute)
    {
        PlayerPrefs.SetInt(MusicMuteKey, mute ? 1 : 0);
        UpdateMute();
    }

    public void TemporaryMuteMusic()
    {
        _isMusicTemporaryMuted = true;
        UpdateMute();
    }

    public void ResetTemporaryMute()
    {
        _isMusicTemporaryMuted = false;
        UpdateMute();
    }

    private void UpdateMute()
    {
        _soundSource.mute = SoundMute;
        _musicSource.mute = MusicMute || _isMusicTemporaryMuted;
    }
}
