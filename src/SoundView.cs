/*
 * Base for popups that plays open, close and click sounds through AudioManager. It uses resource
 * paths that can be changed per instance in the Inspector.
 */
using UnityEngine;

public class SoundView : MonoBehaviour
{
    [Header("sound")]
    public string openSoundPath = "UI/pop_up_open";
    public string closeSoundPath = "UI/pop_up_close";

    public string clickSoundPath = "UI/button_common";

    protected void OpenSound()
    {
        AudioManager.Instance.PlaySoundEffect(openSoundPath);
    }

    protected void CloseSound()
    {
        AudioManager.Instance.PlaySoundEffect(closeSoundPath);
    }

    protected void ClickSound()
    {
        AudioManager.Instance.PlaySoundEffect(clickSoundPath);
    }

}
