/*
 * Opens a yes/no prompt from the ConfirmPopUp prefab under the root Canvas. CreateAlert makes it
 * and records it in instance, Show sets the message and the callback, and either button destroys
 * the prompt and passes true or false to that callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A yes/no question; instance is the open one (one at a time), cleared when it closes.
/// </summary>
public class ConfirmPopUpController : MonoBehaviour
{
    public static ConfirmPopUpController instance;

    private Action<bool> callback;

    public static ConfirmPopUpController CreateAlert() {
        GameObject go = Instantiate(Resources.Load<GameObject>("prefeb/ConfirmPopUp"));
        go.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        instance = go.GetComponent<ConfirmPopUpController>();
        return instance;
    }

    public void Show(string message, Action<bool> callback) {
        transform.Find("content/text").GetComponent<Text>().text = message;
        this.callback = callback;
    }

    void Start() {
        transform.Find("content/btn_yes").GetComponent<Button>().onClick.AddListener(() => answer(true));
        transform.Find("content/btn_no").GetComponent<Button>().onClick.AddListener(() => answer(false));
    }

    private void answer(bool yes) {
        // Cleared before the callback runs, so a callback that opens another alert keeps that new
        // one in instance.
        instance = null;
        Destroy(gameObject);
        if (callback != null) {
            callback(yes);
        }
    }
}
