// Stand-in for the UI particle renderer (Particle2DUGUI): draws nothing, prints its name when played.
using UnityEngine;

public class Particle2DUGUI : MonoBehaviour {
    public RectTransform rectTransform { get { return transform as RectTransform; } }
    public void Play() { Engine.Log("[particle] " + name); }
}
