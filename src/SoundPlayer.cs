/*
 * On first use of Ins, creates one object kept across scene loads with a music source and an
 * effects source; each play swaps that source's clip and restarts it, cutting off what it played
 * before.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    private static SoundPlayer ins;
    private AudioSource music, effect;

    public static SoundPlayer Ins
    {
        get
        {
            if (ins == null)
            {
                GameObject go = new GameObject("SoundPlayer");
                DontDestroyOnLoad(go);
                ins = go.AddComponent<SoundPlayer>();
                ins.music = go.AddComponent<AudioSource>();
                ins.effect = go.AddComponent<AudioSource>();
            }
            return ins;
        }
    }

    public void TransitionToMusic(string musicName, float fadeTime)
    {
        Play(music, musicName, true);
    }

    public void playSound(string soundName, bool loop)
    {
        Play(effect, soundName, loop);
    }

    private void Play(AudioSource source, string clipName, bool loop)
    {
        // Clips are loaded with keep set, so a repeated sound comes from ResourceLoader's cache.
        source.clip = ResourceLoader.Ins.Load<AudioClip>("Sound/" + clipName, true);
        source.loop = loop;
        source.Play();
    }
}
