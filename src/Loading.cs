using UnityEngine;

/// <summary>
/// A loading overlay; current is the live one (null once it is gone), so the home screen ignores
/// Escape while it shows. prevSceneName is the scene that opened the loading.
/// </summary>
public class Loading : MonoBehaviour
{
    public static Loading current;
    public static string prevSceneName;

    void Awake() {
        current = this;
    }
}
