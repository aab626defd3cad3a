using DG.Tweening;
using UnityEngine;

/// <summary>
/// Sounds, music and ambience on audio sources kept across scenes. A clip named by a string is
/// loaded from Resources by that name. Music fades in or out over lerp seconds of unscaled time.
/// </summary>
public class AudioManager : AdvSingletonComponent<AudioManager>
{
    private AudioSource sound, music, env;
    private Tweener fading;

    /// <summary> The music playing now, null when none. </summary>
    public static AudioClip bgm => instance.music.clip;

    protected override void Initialize()
    {
        sound = gameObject.AddComponent<AudioSource>();
        music = gameObject.AddComponent<AudioSource>();
        env = gameObject.AddComponent<AudioSource>();
        music.loop = env.loop = true;
    }

    private static AudioClip Load(string id) => Resources.Load<AudioClip>(id);

    public static void PlaySound(string id) => PlaySound(Load(id));

    public static void PlaySound(AudioClip clip) => PlaySound(clip, 1f);

    public static void PlaySound(AudioClip clip, float volumeScale)
    {
        if (clip != null)
            instance.sound.PlayOneShot(clip, volumeScale);
    }

    public static void PlayMusic(string id, float lerp) => PlayMusic(Load(id), lerp);

    /// <summary>
    /// The same music already playing goes on without a restart.
    /// </summary>
    public static void PlayMusic(AudioClip clip, float lerp)
    {
        var music = instance.music;
        if (clip == music.clip && music.isPlaying)
            return;
        music.clip = clip;
        music.Play();
        music.volume = 0f;
        instance.Fade(1f, lerp);
    }

    public static void StopMusic(float lerp = 0f)
    {
        instance.Fade(0f, lerp).OnComplete(() =>
        {
            instance.music.Stop();
            instance.music.clip = null;
        });
    }

    public static void PlayEnv(AudioClip clip)
    {
        instance.env.clip = clip;
        instance.env.Play();
    }

    private Tweener Fade(float volume, float lerp)
    {
        fading.Kill();
        return fading = DOTween.To(() => music.volume, v => music.volume = v, volume, lerp).SetUpdate(true);
    }
}
