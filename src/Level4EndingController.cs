/*
 * Plays the level 4 ending conversation between Elissa and Thomas with a bicycle on screen. Start
 * hides the boy's beard and Elissa's earrings and necklace. onLoadComplete cleans the bicycle and
 * dresses Elissa from her human outfit choices. changeText then switches both characters' looping
 * animations as each subtitle line starts, alternating between two pairs.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class Level4EndingController : LevelTextController
{
    public SkeletonAnimation elissa;
    public SkeletonAnimation boy;
    public SkeletonAnimation bicycle;

    protected override void initText()
    {
        words = new string[] { "Thank you! You really saved me.", "You are welcome~ You did most of the work yourself~", "Oh~ my name is Thomas, by the way.", "I'm Elissa.", "You are new here!", "Um... Yes, I just moved here~",
        "Ok... Um... There is a pool party tonight. Would you like to come.","That sounds great!","Ok then, see you at 7."};
        delay = new float[] { 0.5f + 1.9f, 0.5f + 2.5f, 0.5f + 2.1f, 1.2f, 1.3f,
        0.5f + 1.8f, 0.5f + 3.2f ,1.4f,0.5f + 1.7f};
        sounds = new string[] {"sounds/thomas/level4/thank", "sounds/elissa/level4/you", "sounds/thomas/level4/thomas", "sounds/elissa/level4/elissa", "sounds/thomas/level4/you", "sounds/elissa/level4/um",
        "sounds/thomas/level4/ok", "sounds/elissa/level4/that", "sounds/thomas/level4/then" };
    }

    protected override void Start()
    {
        base.Start();
        // Setting a slot's alpha to 0 hides it while keeping its attachment.
        boy.skeleton.FindSlot("beard2").a = 0f;
        boy.skeleton.FindSlot("beard1").a = 0f;
        elissa.skeleton.FindSlot("fishdress/earrings").a = 0f;
        elissa.skeleton.FindSlot("fishdress/necklace").a = 0f;
    }

    protected override void onLoadComplete()
    {
        base.onLoadComplete();

        // Hides dirt1 to dirt3 and then scratch1 to scratch3 on the bicycle.
        for (int i = 0; i < 3; i++)
        {
            string partName = "dirt" + (i + 1);
            Spine.Slot slot = bicycle.skeleton.FindSlot(partName);
            slot.a = 0;
        }

        for (int i = 0; i < 3; i++)
        {
            Spine.Slot slot = bicycle.skeleton.FindSlot("scratch" + (i + 1));
            slot.a = 0;
        }

        //elissa去掉人的裙子
        for (int i = 1; i < 5; i++)
        {
            elissa.skeleton.FindSlot("humandress/buttom_" + (i + 1)).a = 0f;
        }


        Dictionary<string, int> dataElissa = SingleTon<GameConfigs>.Instance.elissaData;
        //hair
        //1_2 1_1/ 选中的 2_2 2_1
        int hair = dataElissa[GameConfigs.elissaHair];
        // Same hair rule as the fish outfit: choice n loads n_1 and n_2 from the level1 hair
        // folder, and 0 falls back to 1_1 and 1_2.
        if (hair != 0)
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_1"), "levels/level1/hair/" + hair + "_1");
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_2"), "levels/level1/hair/" + hair + "_2");
        }
        else
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_1"), "levels/level1/hair/1_1");
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_2"), "levels/level1/hair/1_2");
        }

        int top = dataElissa[GameConfigs.elissaTop];
        int bottom = dataElissa[GameConfigs.elissaBottom];
        int dress = dataElissa[GameConfigs.elissaDress];

        //human dress
        if (dress != 0)//有连衣裙
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/dress"), "levels/level3/dress/" + dress);
            elissa.skeleton.FindSlot("humandress/buttom_1").a = 0;
            elissa.skeleton.FindSlot("humandress/top").a = 0;
        }
        else
        {
            elissa.skeleton.FindSlot("humandress/dress").a = 0;
            if (bottom != 0)
            {
                CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/buttom_1"), "levels/level3/bottom/" + bottom);
            }
            if (top != 0)
            {
                CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/top"), "levels/level3/top/" + top);
            }
        }

        //鞋子
        int shoes = dataElissa[GameConfigs.elissaShoes];
        if (shoes != 0)
        {
            // Shoes use paired textures: choice 2 loads 2_2 into shoes_2 and 2_1 into shoes_1.
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/shoes_2"), "levels/level3/shoes/" + shoes + "_2");
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/shoes_1"), "levels/level3/shoes/" + shoes + "_1");
        }
    }

    protected override void changeText(int index)
    {
        // Odd indices give Elissa a scene animation with Thomas on daiji_face, and even indices
        // put Elissa back on daijiren2 and Thomas on lv7_5; index 0 is not handled here.
        if (index == 1)//thank
        {
            setAnimation(elissa, "lv4_2");
            setAnimation(boy, "daiji_face");
        }
        else if (index == 2)//you
        {
            // Puts Elissa's playback speed back to 1 before her next loop.
            elissa.timeScale = 1.0f;
            setAnimation(elissa, "daijiren2");
            setAnimation(boy, "lv7_5");
        }
        else if (index == 3)//thomas
        {
            setAnimation(elissa, "lv4_3");
            // The two swimsuit slots stay hidden from this line on.
            elissa.skeleton.FindSlot("humandress/swimsuit_4").a = 0f;
            elissa.skeleton.FindSlot("humandress/swimsuit_3").a = 0f;
            setAnimation(boy, "daiji_face");
        }
        else if (index == 4)//elissa
        {
            setAnimation(elissa, "daijiren2");
            setAnimation(boy, "lv7_5");
        }
        else if (index == 5)//you
        {
            setAnimation(elissa, "lv4_4");
            setAnimation(boy, "daiji_face");
        }
        else if (index == 6)//um
        {
            setAnimation(elissa, "daijiren2");
            setAnimation(boy, "lv7_5");
        }
        else if (index == 7)//ok
        {
            setAnimation(elissa, "lv4_5");
            setAnimation(boy, "daiji_face");
        }
        else if (index == 8)//that
        {
            setAnimation(elissa, "daijiren2");
            setAnimation(boy, "lv7_5");
        }
    }

    /// <summary>
    /// Always loops on track 0, replacing whatever that track was playing.
    /// </summary>
    private void setAnimation(SkeletonAnimation ske, string name)
    {
        ske.AnimationState.SetAnimation(0, name, true);
    }
}
