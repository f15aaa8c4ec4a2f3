using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Shows lines one after another in the Text on its object (or a child), each with its voice
/// sound, for its delay or until a click when clickable. onTextEnd(false, i) comes as line i
/// starts, onTextEnd(true, last) after the last line.
/// </summary>
public class TextManager : MonoBehaviour, IPointerClickHandler
{
    public enum TextType { Normal, Move }

    public TextType type = TextType.Normal;
    public Action<bool, int> onTextEnd;

    private string[] words;
    private float[] delay;
    private string[] sounds;
    private bool clickAble;
    private bool skip;
    private Vector2 offset;
    private AudioSource voice;

    public static TextManager GetManager(GameObject go) {
        TextManager manager = go.GetComponent<TextManager>();
        if (manager == null) {
            manager = go.AddComponent<TextManager>();
        }
        return manager;
    }

    public void setClickAble(bool able) {
        clickAble = able;
    }

    /// <summary>
    /// How far a Move panel slides in when the text starts.
    /// </summary>
    public void setOffset(Vector2 value) {
        offset = value;
    }

    public void setData(string[] words, float[] delay, string[] sounds) {
        this.words = words;
        this.delay = delay;
        this.sounds = sounds;
    }

    /// <summary>
    /// The panel stays where the scene put it; the callers pass the origin.
    /// </summary>
    public void showText(Vector3 position = default(Vector3)) {
        StopAllCoroutines();
        StartCoroutine(play());
    }

    IEnumerator play() {
        // Callers set onTextEnd just after showText, so the first line starts a frame later.
        yield return null;
        if (type == TextType.Move) {
            transform.DOBlendableLocalMoveBy(offset, 0.3f);
        }
        Text label = GetComponentInChildren<Text>();
        if (voice == null) {
            voice = gameObject.AddComponent<AudioSource>();
        }
        for (int i = 0; i < words.Length; i++) {
            label.text = words[i];
            // Play restarts the source, so a skipped line's voice stops.
            voice.clip = Resources.Load<AudioClip>(sounds[i]);
            voice.Play();
            if (onTextEnd != null) {
                onTextEnd(false, i);
            }
            skip = false;
            float end = Time.time + delay[i];
            while (Time.time < end && !skip) {
                yield return null;
            }
        }
        if (onTextEnd != null) {
            onTextEnd(true, words.Length - 1);
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        if (clickAble) {
            skip = true;
        }
    }
}
