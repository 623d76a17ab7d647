/*
 * Plays game music and interface sounds through two audio sources, reached by other scripts via
 * the static Instance. The first source carries music and loops every clip except gameOver. The
 * second carries one-shot GUI sounds such as clicks and the damage clip. Music can start at once,
 * or through a coroutine that waits and then fades the volume in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so callers need this object to have woken first; if several exist, the last to
    /// wake wins.
    /// </summary>
    public static AudioManager Instance;
    public AudioClip intro, ingame, gameOver, ending;
    public AudioSource audioSourcePrefab1, audioSourcePrefab2;
    public List<AudioSource> musicChannels = new List<AudioSource>();
    public AudioClip damage;
    public float tweenTime = 0.15f;

    private void Awake()
    {
        Instance = this;
    }

    public void PlayGUISound(AudioClip audioClip)
    {
        // Play restarts this single source, so a new GUI sound cuts off any that is still playing.
        audioSourcePrefab2.clip = audioClip;
        audioSourcePrefab2.Play();
    }

    public void StartMusic(AudioClip audioClip)
    {
        audioSourcePrefab1.clip = audioClip;
        if (audioClip == gameOver) audioSourcePrefab1.loop = false;
        else audioSourcePrefab1.loop = true;

        audioSourcePrefab1.Play();
    }

    public void StartMusic(AudioClip audioClip, float delay, float tweenTime)
    {
        StartCoroutine(StartMusicTweened(audioClip, delay, tweenTime));
    }

    /// <summary>
    /// Starts the clip after delay seconds, its volume rising from 0 to 1 over tweenTime seconds.
    /// </summary>
    IEnumerator StartMusicTweened(AudioClip audioClip, float delay, float tweenTime)
    {
        yield return new WaitForSeconds(delay);
        float startTime = Time.time;
        // Volume is zeroed before Play so the clip never starts audibly at full level.
        audioSourcePrefab1.volume = 0;
        StartMusic(audioClip);
        while (Time.time < startTime + tweenTime)
        {
            // Linear ramp: with tweenTime 0.5, a frame 0.25 s after start gets volume 0.5; a
            // tweenTime of 0 skips the loop entirely.
            audioSourcePrefab1.volume = (Time.time - startTime) / tweenTime;
            yield return 0;
        }
        // Pins volume at exactly 1, since the last frame inside the loop stops short of it.
        audioSourcePrefab1.volume = 1;
    }

    public void StopMusic()
    {
        audioSourcePrefab1.Stop();
    }

}
