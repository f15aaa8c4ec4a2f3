/*
 * Runs the guide's narrated picture sequence for the current level, sometimes behind a lock
 * overlay. Start fills a table of voice clips per level, then either plays the sequence at once or
 * builds the overlay. The overlay's lock button opens an in-app purchase popup and its map button
 * posts OnSceneDone. Unlocking, through OnUnlock or the EVENT_UNLOCK_LEVEL notification, hides the
 * overlay, stores a new unlock level and starts changeImage, which ends by invoking changeScene as
 * assigned by GuideManager.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using GameUnlock;

public class GuideUI : MonoBehaviour
{
    public GuideManager guideManager;
    public Transform text;
    int levelNum = AppConfigs.levelNum;
    /// <summary>
    /// 点击动画
    /// </summary>
    public System.Action changeScene = null;

    //语音
    public AudioSource sound;

    Image gray;

    /// <summary>
    /// Maps level numbers 1 to 7 to their voice clips in playback order; the clip count also sets
    /// how many pictures changeImage shows.
    /// </summary>
    Dictionary<int, AudioClip[]> clips = new Dictionary<int, AudioClip[]>();

    AudioClip getClip(string name)
    {
        return Resources.Load<AudioClip>("sounds/guide/" + name);
    }


    Button lockBtn;
    Button mapBtn;

    void OnUnlockLevels(Notification no)
    {
        gray.gameObject.SetActive(false);
        // 8 is above every level key in clips, so afterwards getLevelLockNum never matches levels
        // 1 to 7 in Start's second lock check.
        PlayerPrefs.SetInt("screenUnlockLevel", 8);
        PlayerPrefs.Save();
        //开始播放
        StartCoroutine(changeImage());
    }

    // Use this for initialization
    void Start()
    {
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent(GameManager.EVENT_UNLOCK_LEVEL, OnUnlockLevels);

        clips.Add(1, new AudioClip[] { getClip("Lv.1/1"), getClip("Lv.1/2") });
        clips.Add(2, new AudioClip[] { getClip("Lv.2/1"), getClip("Lv.2/2") });
        clips.Add(3, new AudioClip[] { getClip("Lv.3/1"), getClip("Lv.3/2"), getClip("Lv.3/3") });
        clips.Add(4, new AudioClip[] { getClip("Lv.4/1"), getClip("Lv.4/2") });
        clips.Add(5, new AudioClip[] { getClip("Lv.5/1"), getClip("Lv.5/2"), getClip("Lv.5/3") });
        clips.Add(6, new AudioClip[] { getClip("Lv.6/1"), getClip("Lv.6/2") });
        clips.Add(7, new AudioClip[] { getClip("Lv.7/1")});

        if (!UnlockManager.instance.GetUnlockAllLevel())
        {
            // First lock case: a non-empty PlayerPrefs string under the level number (key "3" for
            // level 3) while that level's map unlock status is false shows the overlay without
            // opening the popup.
            if (!PlayerPrefs.GetString(levelNum + string.Empty).Equals(string.Empty) && !UnlockManager.instance.GetMapSceneUnlockStatus(levelNum + string.Empty))
            {
                gray = Resources.Load<Image>("prefeb/ScreenLock");
                gray = Instantiate<Image>(gray);
                gray.transform.SetParent(GameObject.Find("Canvas").transform);
                gray.transform.localScale = Vector3.one;
                gray.transform.localPosition = Vector3.zero;

                lockBtn = gray.transform.Find("lock").GetComponent<Button>();

                lockBtn.onClick.AddListener(onLockClicked);

                mapBtn = gray.transform.Find("map").GetComponent<Button>();
                mapBtn.transform.position = Native2dScreenUtil.GetScreenTopRight() - new Vector2(0.2f, 0.2f);
                mapBtn.onClick.AddListener(onMapClicked);
            }
            else
            {
                // Second lock case: the level equals the stored unlock level, which defaults to 2,
                // so the overlay is built and the purchase popup opens at once.
                if (getLevelLockNum() == AppConfigs.levelNum)
                {
                    Debug.Log(getLevelLockNum() + "ssssssssss");
                    gray = Resources.Load<Image>("prefeb/ScreenLock");
                    gray = Instantiate<Image>(gray);
                    gray.transform.SetParent(GameObject.Find("Canvas").transform);
                    gray.transform.localScale = Vector3.one;
                    gray.transform.localPosition = Vector3.zero;

                    lockBtn = gray.transform.Find("lock").GetComponent<Button>();

                    lockBtn.onClick.AddListener(onLockClicked);

                    onLockClicked();

                    mapBtn = gray.transform.Find("map").GetComponent<Button>();
                    mapBtn.transform.position = Native2dScreenUtil.GetScreenTopRight() - new Vector2(0.2f, 0.2f);
                    mapBtn.onClick.AddListener(onMapClicked);
                }
                else
                {
                    //开始播放
                    StartCoroutine(changeImage());
                }
            }
        }
        else
        {
            //开始播放
            StartCoroutine(changeImage());
        }
    }

    void onLockClicked()
    {
        IapPopUp iapPopUp = BasePopUp.Show<IapPopUp>("MiniIapPopup");

        iapPopUp.shopType = IapPopUp.IapShopType.Full_Level;
        iapPopUp.SetVideoUnlockCallback("screenLock" + getLevelLockNum(), OnUnlock);
    }

    void onMapClicked()
    {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        SingleTon<NotificationCenter>.Instance.postNotificationEvent(AppConfigs.OnSceneDone, null);
    }

    void OnUnlock()
    {
        gray.gameObject.SetActive(false);
        // Moves the lock point to the next level, so unlocking at level 2 saves 3 and level 3's
        // guide can then lock through the second check in Start.
        PlayerPrefs.SetInt("screenUnlockLevel", AppConfigs.levelNum + 1);
        PlayerPrefs.Save();
        //开始播放
        StartCoroutine(changeImage());
    }

    int getLevelLockNum()
    {
        return PlayerPrefs.GetInt("screenUnlockLevel", 2);
    }

    IEnumerator changeImage()
    {
        // levelNum must be a key of clips. Each pass slides the picture down, swaps it, plays one
        // clip, waits for the clip's full length, then slides the picture back.
        for (int i = 0; i < clips[levelNum].Length; i++)
        {
            Image image = text.GetComponent<Image>();
            // The move is relative, so this -200 and the +200 after the clip return the picture to
            // where it started.
            image.transform.DOBlendableLocalMoveBy(new Vector2(0, -200), 0.2f);
            if (levelNum == 7)
            {
                string path = "guide/7_1";
                Texture2D tex = Resources.Load<Texture2D>(path);
                Sprite spr = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                image.sprite = spr;
            }else
            {
                // Story frames are keyed by level and 1-based step, so level 3 with i = 2 reads
                // "3_3"; level 7 always uses the single guide/7_1 texture instead.
                image.sprite = ResManager.Instance.GetAsset("story/story.xml").sprites[levelNum + "_" + (i+1)];
            }
            
            var clip = clips[levelNum][i];
            sound.clip = clip;
            sound.Play();
            yield return new WaitForSeconds(clip.length);
            image.transform.DOBlendableLocalMoveBy(new Vector2(0, 200), 0.2f);
            // Waits out the 0.2 second slide-up before the next picture slides down.
            yield return new WaitForSeconds(0.2f);
        }

        if (changeScene != null)
        {
            changeScene();
        }
    }

    protected void OnDestroy()
    {
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent(GameManager.EVENT_UNLOCK_LEVEL, OnUnlockLevels);
    }
}
