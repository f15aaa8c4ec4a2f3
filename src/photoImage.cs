/*
 * Shows a captured picture in a popup and lets the player save it. setTexture makes the displayed
 * sprite and encodes the texture once to JPEG bytes. Start fades in a back light before showing
 * the content. The download button asks the plugin for read and write permission. The permission
 * callback schedules the popup's destruction and, if permission is granted, gives the bytes to the
 * share plugin. On iOS and Android, the plugin's success and failure events show an alert.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class photoImage : MonoBehaviour
{
    public Image image;
    public Image backLight;
    public Button close;
    public Button downLoad;
    public Transform pcontent;
    /// <summary>
    /// Holds the JPEG bytes made at quality 90 in setTexture. Save reads their length, so
    /// setTexture must run before the download button is used.
    /// </summary>
    byte[] m_bytes;
    Texture2D texture;
    void Start()
    {
        backLight.DOFade(1, .5f)
        .OnComplete(() =>
        {
            // The light is turned off once it is fully opaque, and only then does the content
            // appear.
            backLight.enabled = false;
            pcontent.gameObject.SetActive(true);
        });
    }


    public void onCloseClicked()
    {
        GameObject.Destroy(gameObject);
    }

    public void onDownloadClicked()
    {
        // Both buttons are disabled so no second save can start before the popup destroys itself,
        // 0.5 s after the permission is answered (see Save).
        close.enabled = false;
        downLoad.enabled = false;
        Save();
    }

    public void setTexture(Texture2D tt)
    {
        texture = tt;
        Sprite sp = Sprite.Create(tt, new Rect(0, 0, tt.width, tt.height), new Vector2(0.5f, 0.5f));
        image.sprite = sp;
        // Stretches the sprite 5% taller on the vertical axis.
        image.transform.localScale = new Vector3(1, 1.05f, 1);
        m_bytes = texture.EncodeToJPG(90);
    }
    IEnumerator closeObject()
    {
        yield return new WaitForSeconds(0.5f);
        GameObject.Destroy(gameObject);
    }


    void Save()
    {
        // The handler is assigned before the request so it is ready when the answer comes.
        // Assigning with = replaces any handler set before.
        PluginManager.Instance.OnPermissionAction = (bool value, string code) =>
        {
            StartCoroutine(closeObject());
            if (value == true)
            {
                PluginManager.Instance.sharePlugin.SaveImage("Mermaid Princess Love Story", m_bytes, m_bytes.Length);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                OnImageSaveFailed();
            }
        };
        PluginManager.Instance.permissiom.requestRuntimePermissions(101, (long)(PluginManager.PERMISSIOM.WRITE | PluginManager.PERMISSIOM.READ));


    }

    string SaveToLocal()
    {
        if (m_bytes != null && m_bytes.Length > 0)
        {
            // In the editor the file goes to the project folder. dataPath ends in Assets, and
            // cutting those 6 characters leaves the folder above.
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            {
                string path1 = Application.dataPath.Substring(0, Application.dataPath.Length - 6) + "/screenshot.png";
                System.IO.File.WriteAllBytes(path1, m_bytes);
                return path1;
            }
            else
            {
                string path = Application.persistentDataPath + "/screenshot.png";
                System.IO.File.WriteAllBytes(path, m_bytes);
                return path;
            }
        }
        return null;
    }

    void OnEnable()
    {
        // Subscribing only on mobile, and unsubscribing under the same check in OnDisable, keeps
        // the handler add and remove calls in pairs.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            PluginManager.Instance.OnImageSaveFailed += OnImageSaveFailed;
            PluginManager.Instance.OnImageSaveSuccessed += OnImageSaveSuccessed;
        }
    }

    void OnDisable()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            PluginManager.Instance.OnImageSaveFailed -= OnImageSaveFailed;
            PluginManager.Instance.OnImageSaveSuccessed -= OnImageSaveSuccessed;
        }
    }

    void OnImageSaveFailed()
    {
        PluginManager.Instance.internalSDk.popAlertDialog("Fail to save. This app does not have the access to your photos or videos.");
    }

    void OnImageSaveSuccessed()
    {
        PluginManager.Instance.internalSDk.popAlertDialog("Saved succesfully.");
    }
}
