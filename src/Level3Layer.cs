/*
 * Dresses a Spine skeleton of a girl for a dress-up level. Once loading finishes, it hides a set
 * of outfit slots, caches the slots it will re-skin later, and reapplies the fish top and bottom
 * saved in GameConfigs.fishData. After that, each "onListViewClicked" notification carries a
 * zero-based item index and a category name. The handler records the one-based index in elissaData
 * under that name and loads the matching textures into that category's slots. It also toggles slot
 * alpha, so a dress and a top/bottom pair replace each other. Start subscribes to the notification
 * and OnDestroy removes the subscription.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;
using Spine.Unity.MeshGeneration;
using System.Collections.Generic;

public class Level3Layer : LevelLayer
{
    /// <summary>
    /// Skeleton whose slots are looked up and re-skinned; every slot field below is read from it.
    /// </summary>
    public SkeletonAnimation girl;
    /// <summary>
    /// These slot fields are set in onLoadComplete and dereferenced by onListViewClicked, so they
    /// must be filled before the first click is handled.
    /// </summary>
    private Slot hairSlot;
    private Slot hairBackSlot;
    private Slot dressSlot;
    private Slot topSlot;
    private Slot shoesLeftSlot;
    private Slot shoesRightSlot;
    private Slot bottomSlot;
    private Slot fishBottomSlot1;
    private Slot fishBottomSlot2;
    private Slot fishTop;

    public AudioSource sound;

    /// <summary>
    /// Category names compared with the name string in each click notification; hair is also used
    /// as a path segment when building texture paths.
    /// </summary>
    private string hair = "hair";
    private string dress = "dress";
    private string top = "top";
    private string bottom = "bottom";
    private string shoes = "shoes";

    protected override void Start()
    {
        base.Start();

        ModuleManager.Instance.EnterModule("salon2.0_core_dressup", false);
        AudioManager.Instance.PlayBgMusic("sounds/bg/LV.1 LV.3 LV.5 dressup_makeup", true);

        // Paired with the removal in OnDestroy, so the notification center stops calling this
        // layer once it is destroyed.
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("onListViewClicked", onListViewClicked);

    }

    protected override void onLoadComplete(Notification notification)
    {
        // Every slot named here starts hidden (alpha 0), including the human dress, top and bottom
        // and the fish model. Skeleton.FindSlot returns null for an unknown name, so each name
        // must exist or the assignment below throws.
        string[] needClose = new string[]{
            "humandress/swimsuit_1",
            "humandress/swimsuit_2",
            "fishdress/headwear",
            "fishdress/earrings",
            "fishdress/necklace",
            "humandress/dress",
            "humandress/top",
            "humandress/buttom2",
            "modle/fish"
        };

        for (int i = 0; i < needClose.Length; i++)
        {
            girl.skeleton.FindSlot(needClose[i]).a=0;
        }
          fishBottomSlot1 = girl.skeleton.FindSlot("fishdress/dress_1");
          fishBottomSlot2 = girl.skeleton.FindSlot("fishdress/dress_2");
          fishTop = girl.skeleton.FindSlot("fishdress/top");

          hairSlot = girl.skeleton.FindSlot("hair_1");
          hairBackSlot = girl.skeleton.FindSlot("hair_2");
          dressSlot = girl.skeleton.FindSlot("humandress/dress");
          topSlot = girl.skeleton.FindSlot("humandress/top");
        bottomSlot = girl.skeleton.FindSlot("humandress/buttom2");

          shoesLeftSlot = girl.skeleton.FindSlot("humandress/shoes_2");
          shoesRightSlot = girl.skeleton.FindSlot("humandress/shoes_1");

        // The dictionary indexer throws KeyNotFoundException if the fishTop or fishBottom key is
        // absent; a stored value of 0 means nothing was chosen, so the slot keeps its default
        // attachment.
        Dictionary<string, int> fishData = SingleTon<GameConfigs>.Instance.fishData;

        int topIndex = fishData[GameConfigs.fishTop];
        if (topIndex != 0)
        {
            CreateAttachmentByTexture(girl.skeleton.FindSlot("fishdress/top"), "levels/level1/top/" + topIndex);
        }
        int dressIndex = fishData[GameConfigs.fishBottom];
        if (dressIndex != 0)
        {

            // A fish bottom is split across two slots, e.g. dressIndex 3 loads
            // levels/level1/dress/3_1 into dress_1 and 3_2 into dress_2.
            CreateAttachmentByTexture(girl.skeleton.FindSlot("fishdress/dress_1"), "levels/level1/dress/" + dressIndex + "_1");
            CreateAttachmentByTexture(girl.skeleton.FindSlot("fishdress/dress_2"), "levels/level1/dress/" + dressIndex + "_2");

        }
        // The base call comes last, after the slots are hidden and re-skinned.
        base.onLoadComplete(notification);
    }


    protected void onListViewClicked(Notification notification)
    {

        // The list sends a zero-based index and assets are numbered from 1, so item 0 becomes 1,
        // e.g. top item 0 loads "levels/level3/top/1".
        int index = (int)notification.getGameDatas()[0];
        index++;
        string name = (string)notification.getGameDatas()[1];
        // A new voice clip starts only when none is playing, so rapid clicks do not cut off a clip
        // already under way.
        if (!sound.isPlaying)
        {

            string[] clipNames = new string[] { "sounds/levels/level3/bottom", "sounds/levels/level3/dress", "sounds/levels/level3/hair", "sounds/levels/level3/shoes", "sounds/levels/level3/top" };

            // Random.Range with int bounds excludes the upper bound, so this picks 0 to 4 and
            // stays within clipNames.
            int randomIndex = Random.Range(0, clipNames.Length);
            AudioClip clip = Resources.Load<AudioClip>(clipNames[randomIndex]);
            sound.clip = clip;
            sound.Play();
        }

        // The choice is recorded under the category name before any slot is changed.
        SingleTon<GameConfigs>.Instance.elissaData[name] = index;

        if (name == hair)
        {
            // Hair reuses the level1 folder; the front texture "_1" goes to hair_1 and the back
            // texture "_2" to hair_2.
            CreateAttachmentByTexture(hairSlot, "levels/level1/" + name + "/" + index + "_1");
            CreateAttachmentByTexture(hairBackSlot, "levels/level1/" + name + "/" + index + "_2");
        }
        else if (name == shoes)
        {
            // Left and right are swapped against the suffixes on purpose to match the slot names:
            // shoes_2 gets "_2" and shoes_1 gets "_1".
            CreateAttachmentByTexture(shoesLeftSlot, "levels/level3/shoes/" + index + "_2");
            CreateAttachmentByTexture(shoesRightSlot, "levels/level3/shoes/" + index + "_1");
        }
        else if (name == top || name == bottom)
        {
            // If a dress is recorded, choosing a separate hides the dress, clears its record, and
            // fills the other half with item 1. For example, picking top 3 over a dress shows top
            // 3 together with bottom 1.
            if (SingleTon<GameConfigs>.Instance.elissaData[GameConfigs.elissaDress] != 0)
            {
                dressSlot.a = 0;
                SingleTon<GameConfigs>.Instance.elissaData[GameConfigs.elissaDress] = 0;

                if (name == top)
                {
                    if (bottomSlot.a != 1)
                    {
                        bottomSlot.a = 1;
                    }
                    CreateAttachmentByTexture(bottomSlot, "levels/level3/bottom/" + 1 + "");
                    SingleTon<GameConfigs>.Instance.elissaData[GameConfigs.elissaBottom] = 1;
                }
                else 
                {
                    if (topSlot.a != 1)
                    {
                        topSlot.a = 1;
                    }
                    CreateAttachmentByTexture(topSlot, "levels/level3/top/" + 1 + "");
                    SingleTon<GameConfigs>.Instance.elissaData[GameConfigs.elissaTop] = 1;
                }
            }



            // The chosen piece is then shown, and the fish piece in the same place is hidden so
            // the two never overlap.
            if (name == top)
            {

                if (topSlot.a != 1)
                {
                    topSlot.a = 1;
                }
                if (fishTop.a != 0)
                {
                    fishTop.a = 0;
                }
                CreateAttachmentByTexture(topSlot, "levels/level3/" + name + "/" + index + "");
            }
            else 
            {
                if (bottomSlot.a != 1)
                {
                    bottomSlot.a = 1;
                }
                if (fishBottomSlot1.a != 0)
                {
                    // Only dress_1's alpha is checked, but both fish bottom slots are hidden
                    // together.
                    fishBottomSlot1.a = 0;
                    fishBottomSlot2.a = 0;
                }
                CreateAttachmentByTexture(bottomSlot, "levels/level3/" + name + "/" + index + "");
            }
        }
        else if (name == dress)
        {
            // A dress replaces both fish pieces and both human separates.
            if (fishTop.a != 0)
            {
                fishTop.a = 0;
            }
            if (fishBottomSlot1.a != 0)
            {
                fishBottomSlot1.a = 0;
            }
            if (fishBottomSlot2.a != 0)
            {
                fishBottomSlot2.a = 0;
            }
            if (topSlot.a != 0)
            {
                topSlot.a = 0;
            }
            if (bottomSlot.a != 0)
            {
                bottomSlot.a = 0;
            }

            CreateAttachmentByTexture(dressSlot, "levels/level3/dress/" + index);
            // The dress slot is not made visible here; change does that one frame later.
            StartCoroutine(change());
        }
    }

    IEnumerator change()
    {
        // After the frame ends, a dress slot that is still hidden (as after load or after a
        // top/bottom choice) gets shown, and the top and bottom records are cleared; if it is
        // already visible, nothing changes.
        yield return new WaitForEndOfFrame();
        if (dressSlot.a == 0)
        {
            SingleTon<GameConfigs>.Instance.elissaData[GameConfigs.elissaBottom] = 0;
            SingleTon<GameConfigs>.Instance.elissaData[GameConfigs.elissaTop] = 0;
            dressSlot.a = 1;
        }


    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Matches the subscription in Start.
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("onListViewClicked", onListViewClicked);
        
    }
}
