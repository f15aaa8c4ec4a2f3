/*
 * Handles the display side of the boy's dressing level. Start clears the stored boy data, caches
 * the hair and beard slots, and subscribes to three notifications. A list click swaps the texture
 * on the slot with the sent name, and top, bottom and shoes are also recorded in
 * GameConfigs.thomasData. onBeardDone hides both beard slots, and each onHairDone loads the next
 * hair texture. Level6Controller posts the two done notifications from its tool coroutines.
 * OnDestroy removes all three subscriptions.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;
using DG.Tweening;
using UnityEngine.UI;

public class Level6Layer : LevelLayer
{
    public SkeletonAnimation boy;
    Slot hair;
    Slot beard1;
    Slot beard2;
    public AudioSource sound;

    /// <summary>
    /// Holds the number of the next hair texture. hair1 is applied on load, so the post-increment
    /// makes the first onHairDone load hair2 and the second load hair3.
    /// </summary>
    int hairIndex = 2;
    protected override void Start()
    {
        base.Start();
        ModuleManager.Instance.EnterModule("salon2.0_core_dressup",false);
        // Clearing here means the level starts with no recorded boy outfit, and Level7Controller
        // leaves any entry that is still 0 unchanged.
        SingleTon<GameConfigs>.Instance.clearThomasData();
        AudioManager.Instance.PlayBgMusic("sounds/bg/LV.6 dressup", true);
        beard2 = boy.skeleton.FindSlot("beard2");
        beard1 = boy.skeleton.FindSlot("beard1");
        hair = boy.skeleton.FindSlot("hair");
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("onListViewClicked", onListViewClicked);
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("onBeardDone", onBeardDone);
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("onHairDone", onHairDone);
    }

    protected override void onLoadComplete(Notification notification)
    {
        base.onLoadComplete(notification);
        CreateAttachmentByTexture(hair, "levels/level6/hair/hair1");
    }

    void onListViewClicked(Notification notifi)
    {
        int index = (int)notifi.getGameDatas()[0];
        // Changes the 0-based list position into the 1-based file number.
        index = index + 1;
        string name = (string)notifi.getGameDatas()[1];


        if (!sound.isPlaying)
        {
            string[] clipNames = new string[]
            {
                "sounds/levels/level6/beard",
                "sounds/levels/level6/bottom",
                "sounds/levels/level6/hairma",
                "sounds/levels/level6/shoes",
                "sounds/levels/level6/top"
            };
            int randomIndex = UnityEngine.Random.Range(0, clipNames.Length);
            AudioClip clip = Resources.Load<AudioClip>(clipNames[randomIndex]);
            sound.clip = clip;
            sound.Play();
        }

        // The name serves as both slot name and folder, so hair with index 2 gives
        // levels/level6/hair/2. Only buttom needs a different folder.
        string path = "levels/level6/" + name + "/" + index;
        if (name == "buttom")
        {
            path = "levels/level6/bottom/" + index;
            SingleTon<GameConfigs>.Instance.thomasData[GameConfigs.thomasBottom] = index;
        }
        else if (name == "shoes")
        {
            SingleTon<GameConfigs>.Instance.thomasData[GameConfigs.thomasShoes] = index;
        }
        else if (name == "top")
        {
            SingleTon<GameConfigs>.Instance.thomasData[GameConfigs.thomasTop] = index;
        }
        CreateAttachmentByTexture(boy.skeleton.FindSlot(name), path);
    }


    void onBeardDone(Notification notifi)
    {
        // The beard is removed by setting the alpha of both beard slots to 0.
        beard1.A = 0;
        beard2.A = 0;
    }

    void onHairDone(Notification notifi)
    {
        CreateAttachmentByTexture(hair, "levels/level6/hair/hair" + hairIndex++);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("onListViewClicked", onListViewClicked);
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("onBeardDone", onBeardDone);
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("onHairDone", onHairDone);
    }
}
