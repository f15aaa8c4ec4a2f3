using UnityEngine;

/// <summary>
/// Base of the pop-ups made from a prefab in Resources.
/// </summary>
public class BasePopUp : MonoBehaviour
{
    /// <summary>
    /// Makes the pop-up under parent (the root Canvas when null) and returns its T.
    /// </summary>
    public static T Show<T>(string prefabPath, Transform parent = null) where T : Component {
        T popUp = Instantiate(Resources.Load<T>(prefabPath));
        if (parent == null) {
            parent = GameObject.Find("/Canvas").transform;
        }
        popUp.transform.SetParent(parent, false);
        return popUp;
    }

    protected void close() {
        Destroy(gameObject);
    }
}
