/*
 * Applies level-1 dress-up choices to a Spine skeleton. Start hides the slots of other outfits,
 * caches the slots this level edits and subscribes to onListViewClicked. Each notification records
 * the choice in GameConfigs.fishData, may play a random voice clip and swaps the texture on the
 * matching slot. OnDestroy drops the subscription.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class Level1Layer : LevelLayer
{
    public SkeletonAnimation girl;

    private Slot hairSlot;
    private Slot hairBackSlot;
    private Slot dressSlot;
    private Slot dressBackSlot;
    private Slot earringSlot;
    private Slot eyelashSlot;
    private Slot eyeshadowSlot;
    private Slot headwearSlot;
    private Slot lipSlot;
    private Slot necklaceSlot;
    private Slot topSlot;
    public AudioSource sound;
    string hair = "hair";
    string dress = "dress";
    string earring = "earrings";
    string eyelash = "eyelash";
    string eyeshadow = "eyeshadow";
    string headwear = "headwear";
    string lip = "lip";
    string necklace = "necklace";
    string top = "top";

    /// <summary>
    /// Maps the seven single-slot categories to their slots. Hair and dress are absent because each
    /// one sets a front and a back slot and is handled on its own branch.
    /// </summary>
    Dictionary<string, Slot> data = new Dictionary<string, Slot>();

    protected override void Start() {
        base.Start();
        ModuleManager.Instance.EnterModule("salon2.0_core_dressup");
        AudioManager.Instance.PlayBgMusic("sounds/bg/LV.1 LV.3 LV.5 dressup_makeup");
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("onListViewClicked", onListViewClicked);

        string[] hideItems = {
            "humandress/swimsuit_1",
            "humandress/swimsuit_2",
            "humandress/top",
            "humandress/dress",
            "humandress/buttom2",
            "humandress/shoes_1",
            "humandress/shoes_2",
            "modle/body_8",
            "modle/body_6",
            "modle/body_14",
            "modle/body_12",
            "modle/body_13",
            "modle/body_7"
        };

        // Setting alpha to 0 hides these thirteen slots from view while leaving them in the
        // skeleton.
        for (int i = 0; i < hideItems.Length; i++) {
            girl.skeleton.FindSlot(hideItems[i]).a = 0;
        }


        hairSlot = girl.skeleton.FindSlot("hair_1");
        hairBackSlot = girl.skeleton.FindSlot("hair_2");
        dressSlot = girl.skeleton.FindSlot("fishdress/dress_1");
        dressBackSlot = girl.skeleton.FindSlot("fishdress/dress_2");
        earringSlot = girl.skeleton.FindSlot("fishdress/earrings");
        eyelashSlot = girl.skeleton.FindSlot("eyelash");
        eyeshadowSlot = girl.skeleton.FindSlot("eyeshadow");
        headwearSlot = girl.skeleton.FindSlot("fishdress/headwear");
        lipSlot = girl.skeleton.FindSlot("lip");
        necklaceSlot = girl.skeleton.FindSlot("fishdress/necklace");
        topSlot = girl.skeleton.FindSlot("fishdress/top");

        data.Add(earring, earringSlot);
        data.Add(eyelash, eyelashSlot);
        data.Add(eyeshadow, eyeshadowSlot);
        data.Add(headwear, headwearSlot);
        data.Add(lip, lipSlot);
        data.Add(necklace, necklaceSlot);
        data.Add(top, topSlot);
    }

    protected override void onLoadComplete(Notification notification) {
        base.onLoadComplete(notification);
    }

    protected void onListViewClicked(Notification notification) {
        // The list index arrives zero-based, and adding one matches the 1-based texture file
        // numbers. For example, item 0 of hair loads hair/1_1 and hair/1_2.
        int index = (int)notification.getGameDatas()[0];
        index++;
        string name = (string)notification.getGameDatas()[1];
        SingleTon<GameConfigs>.Instance.fishData[name] = index;

        // A voice clip is chosen only when the previous one has finished, so rapid clicks do not
        // cut it off. Random.Range with ints excludes the upper bound, which gives indices 0 to 8.
        if (!sound.isPlaying) {
            string[] clipNames = {
                "sounds/levels/level1/dress",
                "sounds/levels/level1/earrings",
                "sounds/levels/level1/eyelash",
                "sounds/levels/level1/eyeshadow",
                "sounds/levels/level1/hair",
                "sounds/levels/level1/headwear",
                "sounds/levels/level1/lip",
                "sounds/levels/level1/necklace",
                "sounds/levels/level1/top"
            };
            int randomIndex = UnityEngine.Random.Range(0, clipNames.Length);
            AudioClip clip = Resources.Load<AudioClip>(clipNames[randomIndex]);
            sound.clip = clip;
            sound.Play();
        }

        if (name == hair) {
            CreateAttachmentByTexture(hairSlot, "levels/level1/" + name + "/" + index + "_1");
            CreateAttachmentByTexture(hairBackSlot, "levels/level1/" + name + "/" + index + "_2");
        } else if (name == dress) {
            // Only dresses 1, 2, 4 and 8 have a back piece. For the others the back slot is hidden
            // so the previous dress's back does not show through.
            if (index == 1 || index == 2 || index == 4 || index == 8) {
                dressBackSlot.a = 1;
                CreateAttachmentByTexture(dressBackSlot, "levels/level1/dress/" + index + "_2");
            } else {
                dressBackSlot.a = 0;
            }
            CreateAttachmentByTexture(dressSlot, "levels/level1/dress/" + index + "_1");
        } else {
            // Any other name must be one of the seven keys in data; otherwise the lookup throws
            // KeyNotFoundException.
            CreateAttachmentByTexture(data[name], "levels/level1/" + name + "/" + index);
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        // Unsubscribing stops the notification centre from calling into this destroyed layer.
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("onListViewClicked", onListViewClicked);
    }
}
