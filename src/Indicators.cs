using UnityEngine;

/// <summary>
/// The hint markers of a level, one child per target collider, named like the collider.
/// </summary>
public class Indicators : MonoBehaviour
{
    public static Indicators Instance { get; private set; }

    void Awake() {
        Instance = this;
    }

    public void removeIndicator(string name) {
        Transform indicator = transform.Find(name);
        if (indicator != null) {
            Destroy(indicator.gameObject);
        }
    }
}
