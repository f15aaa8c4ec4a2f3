/*
 * Sets up the opening dialogue of the first level. initText clears the stored fish data and hides
 * three accessory slots on the elissa skeleton by setting their alpha to 0. It then fills the
 * words, delay and sounds arrays that the LevelTextController base works through, one entry per
 * line of dialogue. After the base load finishes, onLoadComplete puts dress and hair texture
 * attachments on elissa. changeText switches both characters to looping animations when line index
 * 2 is reached.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;
using DG.Tweening;
using UnityEngine.UI;



public class Level1OpenningController : LevelTextController
{
    public SkeletonAnimation dolphin;
    public SkeletonAnimation elissa;
    protected override void initText()
    {
        SingleTon<GameConfigs>.Instance.clearFishData();
        elissa.skeleton.FindSlot("fishdress/headwear").A = 0;
        elissa.skeleton.FindSlot("fishdress/earrings").A = 0;
        elissa.skeleton.FindSlot("fishdress/necklace").A = 0;
        words = new string[]
        {
            "Come on! Elissa, stop dreaming again~ The party is going to start!",
            "We are waiting for you. Hurry up!!",
            "Oh no! I don't want to be late for my 12th birthday party!",
            "Help me get ready! I want to look fabulous~"
        };
        // These values are matched by position with words and sounds, so all three arrays must
        // keep the same length, four here.
        delay = new float[]{
            4.5f,
            2.8f,
            4f,
            3
        };
        sounds = new string[]{
            "sounds/dophin/level1/come",
            "sounds/dophin/level1/we",
            "sounds/elissa/level1/oh",
            "sounds/elissa/level1/help"
        };
    }

    protected override void onLoadComplete()
    {
        base.onLoadComplete();
        CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/dress_1"), "levels/level1/dress/dress_1");
        CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/dress_2"), "levels/level1/dress/dress_2");
        CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_1"), "levels/level1/hair/1_1");
        CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_2"), "levels/level1/hair/1_2");
    }

    protected override void changeText(int index)
    {
        if (index == 2)
        {
            elissa.state.SetAnimation(0, "lv1_1", true);
            dolphin.state.SetAnimation(0, "daiji", true);
        }
    }

}
