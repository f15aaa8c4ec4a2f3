/*
 * Drives the swimsuit dress-up screen. Start hides the mermaid and outfit slots on the girl
 * skeleton, caches the slots that can be changed, and subscribes to the onListViewClicked
 * notification. Each click carries an item position and a category name. The handler starts a
 * random voice clip if none is playing, then swaps the texture attachment on that category's slot
 * or slots. For hair, shoes and swimsuit it also records the choice in GameConfigs.elissaSwimData,
 * where Level7Controller later reads it to dress the character again. OnDestroy removes the
 * subscription.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;
using DG.Tweening;
using UnityEngine.UI;


public class Level5Layer : LevelLayer
{
    public SkeletonAnimation girl;
    Slot hairSlot;
    Slot hairBackSlot;

    Slot eyelineSlot;
    Slot eyelashSlot;
    Slot eyeshadowSlot;
    Slot blushSlot;
    Slot lipSlot;

    Slot shoesLeftSlot;
    Slot shoesRightSlot;

    Slot swimsuitBottomSlot;
    Slot swimsuitTopSlot;

    public AudioSource sound;

    /// <summary>
    /// Category names that are compared with the name sent by each click. A name that matches none
    /// of them changes no slot, but it can still start a voice clip, because the sound step runs
    /// first.
    /// </summary>
    string hair = "hair";
    string eyeline = "eyeliner";
    string eyelash = "eyelash";
    string eyeshadow = "eyeshadow";
    string blush = "blush";
    string lip = "lip";
    string shoes = "shoes";
    string swimsuit = "swimsuit";

    protected override void Start()
    {
        base.Start();
        ModuleManager.Instance.EnterModule("salon2.0_core_dressup", false);
        AudioManager.Instance.PlayBgMusic ("sounds/bg/LV.1 LV.3 LV.5 dressup_makeup", true);
        // Balanced by RemoveNotificationEvent in OnDestroy, which uses the same event name and
        // handler.
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("onListViewClicked", onListViewClicked);
        string[] hideItems = new string[]
        {
            "humandress/buttom2",
            "humandress/top",
            "fishdress/headwear",
            "fishdress/earrings",
            "fishdress/necklace",
            "humandress/dress",

            "fishdress/top",
            "fishdress/dress_1",
            "modle/fish",
            "fishdress/dress_2",
        };
        // Slots are hidden by setting alpha to 0, so their attachments stay in place. Every name
        // must exist in the skeleton, because FindSlot returns null for an unknown name and
        // setting A on null throws.
        for (int i = 0; i < hideItems.Length; i++)
        {
            print(hideItems[i]);
            girl.skeleton.FindSlot(hideItems[i]).A = 0;
        }
        hairSlot = girl.skeleton.FindSlot("hair_1");
        hairBackSlot = girl.skeleton.FindSlot("hair_2");
        eyelineSlot = girl.skeleton.FindSlot("eyeline");
        eyelashSlot = girl.skeleton.FindSlot("eyelash");
        eyeshadowSlot = girl.skeleton.FindSlot("eyeshadow");
        blushSlot = girl.skeleton.FindSlot("blush");
        lipSlot = girl.skeleton.FindSlot("lip");
        shoesLeftSlot = girl.skeleton.FindSlot("humandress/shoes_2");
        shoesRightSlot = girl.skeleton.FindSlot("humandress/shoes_1");
        swimsuitBottomSlot = girl.skeleton.FindSlot("humandress/swimsuit_2");
        swimsuitTopSlot = girl.skeleton.FindSlot("humandress/swimsuit_1");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("onListViewClicked", onListViewClicked);
    }

    protected void onListViewClicked(Notification notification)
    {
        // The list view sends a 0-based position, and adding 1 matches the 1-based asset names.
        // Clicking the first hair item (0) therefore loads hair/1_1 and hair/1_2.
        int index = (int)notification.getGameDatas()[0];
        index = index + 1;
        string name = (string)notification.getGameDatas()[1];

        // A new clip starts only when the source is idle, so quick clicks don't cut off a voice
        // line. The clip is picked at random from the seven, whatever category was clicked.
        if (!sound.isPlaying)
        {
            string[] clipNames = new string[]
            {
                "sounds/levels/level5/blush",
                "sounds/levels/level5/eyelash",
                "sounds/levels/level5/eyeliner",
                "sounds/levels/level5/eyeshadow",
                "sounds/levels/level5/hair",
                "sounds/levels/level5/lip",
                "sounds/levels/level5/shoes"
            };
            // The int overload of Random.Range excludes its upper bound, which gives 0 to 6 here.
            int randomIndex = UnityEngine.Random.Range(0, clipNames.Length);
            AudioClip clip = Resources.Load<AudioClip>(clipNames[randomIndex]);
            sound.clip = clip;
            sound.Play();
        }

        // Hair textures come from the level1 folder, the same files the opening level uses. For
        // example, index 3 loads level1/hair/3_1 for the front slot and 3_2 for the back slot.
        if (name == hair)
        {
            SingleTon<GameConfigs>.Instance.elissaSwimData[GameConfigs.elissaHair1] = index;
            CreateAttachmentByTexture(hairSlot, "levels/level1/" + name + "/" + index + "_1");
            CreateAttachmentByTexture(hairBackSlot, "levels/level1/" + name + "/" + index + "_2");
        }
        else if (name == shoes)
        {
            SingleTon<GameConfigs>.Instance.elissaSwimData[GameConfigs.elissaShoes1] = index;
            // The left slot takes the bare index file and the right slot takes the _1 file, so
            // index 2 loads shoes/2 and shoes/2_1.
            CreateAttachmentByTexture(shoesLeftSlot, "levels/level5/shoes/" + index);
            CreateAttachmentByTexture(shoesRightSlot, "levels/level5/shoes/" + index + "_1");
        }
        else if (name == swimsuit)
        {
            SingleTon<GameConfigs>.Instance.elissaSwimData[GameConfigs.elissaSwimSuit] = index;
            // The bottom slot takes the _2 file and the top slot the _1 file. Level7Controller
            // uses the same suffixes on its swimsuit_4 and swimsuit_3 slots.
            CreateAttachmentByTexture(swimsuitBottomSlot, "levels/level5/swimsuit/" + index + "_2");
            CreateAttachmentByTexture(swimsuitTopSlot, "levels/level5/swimsuit/" + index + "_1");
        }
        else if (name == eyeline)
        {
            // Makeup choices only change the slot and are not stored, so later scenes don't show
            // them.
            CreateAttachmentByTexture(eyelineSlot, "levels/level5/eyeline/" + index);
        }
        else if (name == blush)
        {
            CreateAttachmentByTexture(blushSlot, "levels/level5/blush/" + index);
        }
        else if (name == eyelash)
        {
            // Eyelash, eyeshadow and lip reuse level1 textures, while eyeline and blush load from
            // level5.
            CreateAttachmentByTexture(eyelashSlot, "levels/level1/eyelash/" + index);
        }
        else if (name == eyeshadow)
        {
            CreateAttachmentByTexture(eyeshadowSlot, "levels/level1/eyeshadow/" + index);
        }
        else if (name == lip)
        {
            CreateAttachmentByTexture(lipSlot, "levels/level1/lip/" + index);
        }
    }

}
