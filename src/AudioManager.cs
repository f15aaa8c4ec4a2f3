using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays clips from Resources on a hidden object that survives scene changes: one background
/// track, effects, and looping sounds stopped by the id PlayMusic returns.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;
    private AudioSource bgSource;
    private List<AudioSource> effects = new List<AudioSource>();
    private Dictionary<string, AudioSource> musics = new Dictionary<string, AudioSource>();

    public static AudioManager Instance {
        get {
            if (instance == null) {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AudioManager>();
            }
            return instance;
        }
    }

    public void PlaySoundEffect(string path, float volume = 1f, float delay = 0f) {
        // Some callers pass an empty path for "no sound".
        if (string.IsNullOrEmpty(path)) {
            return;
        }
        if (delay > 0f) {
            StartCoroutine(playLater(path, volume, delay));
            return;
        }
        AudioSource source = effects.Find(s => !s.isPlaying);
        if (source == null) {
            source = gameObject.AddComponent<AudioSource>();
            effects.Add(source);
        }
        play(source, path, volume, false);
    }

    IEnumerator playLater(string path, float volume, float delay) {
        yield return new WaitForSeconds(delay);
        PlaySoundEffect(path, volume);
    }

    public void PlayBgMusic(string path, bool loop = true) {
        if (bgSource == null) {
            bgSource = gameObject.AddComponent<AudioSource>();
        }
        play(bgSource, path, 1f, loop);
    }

    /// <summary>
    /// Plays on a source of its own; the returned id stops it. The last flag is unused here
    /// (the game always passes false).
    /// </summary>
    public string PlayMusic(string path, float volume, bool loop, bool flag) {
        string guid = Guid.NewGuid().ToString();
        musics[guid] = gameObject.AddComponent<AudioSource>();
        play(musics[guid], path, volume, loop);
        return guid;
    }

    public void StopMusicByGUID(string guid) {
        AudioSource source;
        if (musics.TryGetValue(guid, out source)) {
            source.Stop();
            Destroy(source);
            musics.Remove(guid);
        }
    }

    private void play(AudioSource source, string path, float volume, bool loop) {
        source.clip = Resources.Load<AudioClip>(path);
        source.volume = volume;
        source.loop = loop;
        source.Play();
    }
}
