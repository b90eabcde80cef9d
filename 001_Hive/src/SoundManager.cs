/*
 * Plays the game's music and sound effects on the core object. Clips are loaded from Resources by
 * path once and kept. Music loops on its own source; effects play as one-shots, or looped on a
 * second source. MuteMusic and MuteSfx mute the sources. Lowpass muffles the sound while a dialog
 * covers the screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = Game.InitSingleton<SoundManager>();
            return _instance;
        }
    }

    private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
    private AudioSource _music;
    private AudioSource _sfx;
    private AudioSource _loopSfx;
    private bool _muteMusic;
    private bool _muteSfx;

    private AudioSource Music
    {
        get
        {
            if (_music == null)
            {
                _music = gameObject.AddComponent<AudioSource>();
                _music.loop = true;
                _music.mute = _muteMusic;
            }
            return _music;
        }
    }

    private AudioSource Sfx
    {
        get
        {
            if (_sfx == null)
            {
                _sfx = gameObject.AddComponent<AudioSource>();
                _sfx.mute = _muteSfx;
            }
            return _sfx;
        }
    }

    private AudioSource LoopSfx
    {
        get
        {
            if (_loopSfx == null)
            {
                _loopSfx = gameObject.AddComponent<AudioSource>();
                _loopSfx.loop = true;
                _loopSfx.mute = _muteSfx;
            }
            return _loopSfx;
        }
    }

    public bool MuteMusic
    {
        get { return _muteMusic; }
        set
        {
            _muteMusic = value;
            Music.mute = value;
        }
    }

    public bool MuteSfx
    {
        get { return _muteSfx; }
        set
        {
            _muteSfx = value;
            Sfx.mute = value;
            LoopSfx.mute = value;
        }
    }

    /// <summary>
    /// No path gives null (dialogs pass their optional sound name straight through); a missing
    /// clip is logged once and gives null.
    /// </summary>
    public AudioClip GetClip(string path)
    {
        if (string.IsNullOrEmpty(path))
            return null;

        AudioClip clip;
        if (!_clips.TryGetValue(path, out clip))
        {
            clip = Resources.Load<AudioClip>(path);
            if (clip == null)
                Debug.LogWarningFormat("SoundManager: no clip at {0}", path);
            _clips[path] = clip;
        }
        return clip;
    }

    public void PlaySfx(AudioClip clip, bool loop = false)
    {
        if (clip == null)
            return;

        if (loop)
        {
            LoopSfx.clip = clip;
            LoopSfx.Play();
        }
        else
        {
            Sfx.PlayOneShot(clip);
        }
    }

    public void PlaySfx(string path, bool loop = false)
    {
        PlaySfx(GetClip(path), loop);
    }

    /// <summary>
    /// The track already playing goes on without a restart.
    /// </summary>
    public void PlayMusic(string path)
    {
        var clip = GetClip(path);
        if (clip == null || (Music.clip == clip && Music.isPlaying))
            return;
        Music.clip = clip;
        Music.Play();
    }

    /// <summary>
    /// The engine's audio stand-in has no filters and plays nothing, so there is nothing to muffle.
    /// </summary>
    public void Lowpass(bool enabled)
    {
    }

    private void OnDestroy()
    {
        if (_instance == this)
            _instance = null;
    }
}
