/*
 * A singleton that plays music and effects through three AudioSources that Awake adds to its own
 * object. One source is for music, one for overlapping one-shot effects, and one for a single
 * looping effect. Every clip loads through ResourceLoad with caching on, so each path is read
 * once. Awake must have run before any play call.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the background music and sound effects from the Resources sound folders.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    private AudioSource bgmSource;
    private AudioSource sfxSource;
    private AudioSource loopSource;

    private void Awake()
    {
        bgmSource = gameObject.AddComponent<AudioSource>();
        sfxSource = gameObject.AddComponent<AudioSource>();
        loopSource = gameObject.AddComponent<AudioSource>();
        loopSource.loop = true;
    }

    public void InitializeBGM()
    {
        bgmSource.Stop();
        // PlayBGM never sets loop, so music loops only after this has run once.
        bgmSource.loop = true;
    }

    public bool IsPlayBGM()
    {
        return bgmSource.isPlaying;
    }

    public void PlayBGM(BGMSound bgm)
    {
        // The enum name forms the file name, e.g. bgm_lobby loads BGMDataPath + "/bgm_lobby".
        bgmSource.clip = Common.ResourceLoad(ResourcePath.BGMDataPath + "/" + bgm, FileType.prefab, true) as AudioClip;
        bgmSource.Play();
    }

    public void PreloadSFX(string name)
    {
        // Loading with caching on fills the cache without playing, so a later PlaySFX does not
        // load again.
        LoadSFX(name);
    }

    public void PlaySFX(string name)
    {
        PlaySFX(name, 0f, false);
    }

    /// <summary>
    /// A looping effect replaces the one looping before it.
    /// </summary>
    public void PlaySFX(string name, float delay, bool loop)
    {
        if (delay > 0f)
            StartCoroutine(PlaySFXAfter(LoadSFX(name), delay, loop));
        else
            Play(LoadSFX(name), loop);
    }

    private IEnumerator PlaySFXAfter(AudioClip clip, float delay, bool loop)
    {
        yield return new WaitForSeconds(delay);
        Play(clip, loop);
    }

    private void Play(AudioClip clip, bool loop)
    {
        if (loop)
        {
            loopSource.clip = clip;
            loopSource.Play();
        }
        else
        {
            // PlayOneShot lets effects overlap on the one source without replacing its clip.
            sfxSource.PlayOneShot(clip);
        }
    }

    private AudioClip LoadSFX(string name)
    {
        return Common.ResourceLoad(ResourcePath.SFXDataPath + "/" + name, FileType.prefab, true) as AudioClip;
    }
}
