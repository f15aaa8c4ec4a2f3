/*
 * Plays the meeting scene of level 7. Start hides the next and camera buttons and the beard slots.
 * It gives eleven lines, with matching delays and voice clips, to a TextManager. It then dresses
 * elissa and thomas again from the choices earlier levels stored in GameConfigs. The TextManager
 * calls onTextDone as lines finish, and each index moves the characters or swaps their looping
 * animations. When all lines are done, a final one-shot animation plays; its completion increases
 * AppConfigs.levelCount and loads the InWater scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;
using DG.Tweening;
using UnityEngine.UI;

public class Level7Controller : LevelController
{
    TextManager textManager;
    public RectTransform text;

    public SkeletonAnimation rebecca;
    public SkeletonAnimation elissa;
    public SkeletonAnimation thomas;
    protected override void Start()
    {
        base.Start();
        setNextVisibled(false);
        cameraBtn.gameObject.SetActive(false);
        // The beard slots are hidden the same way Level6Layer's onBeardDone hides them.
        thomas.skeleton.FindSlot("beard2").A = 0;
        thomas.skeleton.FindSlot("beard1").A = 0;
        textManager = TextManager.GetManager(text.gameObject);
        string[] txts = new string[]
        {
        "It's so hot! I gonna grab another drink. I'll be back soon!",
        "OK",
        "Hi! Elissa! There you are!",
        "Hi! Thomas~",
        "I've been looking for you! You are so beautiful!",
        "Thank you! The party is great!",
        "I’m glad you like it. Hey... listen... I've been thinking.",
        "would you like to... you know... have dinner with me.",
        "Yes! ... I mean, sure... Why not?",
        "Great! How about this Friday.",
        "Sure!",
        };
        // These values are matched by position with txts and soundNames, so all three arrays must
        // keep eleven entries.
        float[] delayTimes = new float[]
        {
            5,1,2.3f,1.25f,3,1.8f,4.8f,4.3f,2.25f,2.2f,1.1f
        };

        string[] soundNames = new string[]
        {
        "sounds/rebecca/level7/hot",
        "sounds/elissa/level7/ok",
        "sounds/thomas/level7/hi",
        "sounds/elissa/level7/hi",
        "sounds/thomas/level7/been",
        "sounds/elissa/level7/thank",
        "sounds/thomas/level7/glad",
        "sounds/thomas/level7/would",
        "sounds/elissa/level7/yes",
        "sounds/thomas/level7/great",
        "sounds/elissa/level7/sure",
        };
        textManager.setData(txts, delayTimes, soundNames);
        textManager.showText();
        textManager.onTextEnd = onTextDone;
        var swimData = SingleTon<GameConfigs>.Instance.elissaSwimData;
        int swimsuit = swimData[GameConfigs.elissaSwimSuit];
        // A stored 0 means no choice was made, so the skeleton's own attachment is kept. For
        // swimsuit 2, the swimsuit_4 slot gets 2_2 and the swimsuit_3 slot gets 2_1.
        if (swimsuit != 0)
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/swimsuit_4"), "levels/level5/swimsuit/" + swimsuit + "_2");
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/swimsuit_3"), "levels/level5/swimsuit/" + swimsuit + "_1");
        }
        int hair1 = swimData[GameConfigs.elissaHair1];
        // Hair is the only category with a fallback. With no stored choice it uses variant 1, the
        // same hair the opening level applies.
        if (hair1 != 0)
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_1"), "levels/level1/hair/" + hair1 + "_1");
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_2"), "levels/level1/hair/" + hair1 + "_2");
        }
        else
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_1"), "levels/level1/hair/" + 1 + "_1");
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_2"), "levels/level1/hair/" + 1 + "_2");
        }
        int shoes = swimData[GameConfigs.elissaShoes1];
        if (shoes != 0)
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/shoes_2"), "levels/level5/shoes/" + shoes);
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/shoes_1"), "levels/level5/shoes/" + shoes + "_1");
        }
        var thomasData = SingleTon<GameConfigs>.Instance.thomasData;
        int top = thomasData[GameConfigs.thomasTop];
        if (top != 0)
        {
            CreateAttachmentByTexture(thomas.skeleton.FindSlot("top"), "levels/level6/top/" + top);
        }
        int bottom = thomasData[GameConfigs.thomasBottom];
        if (bottom != 0)
        {
            // The slot is named buttom, while its textures are in the bottom folder.
            CreateAttachmentByTexture(thomas.skeleton.FindSlot("buttom"), "levels/level6/bottom/" + bottom);
        }
        int tshoes = thomasData[GameConfigs.thomasShoes];
        if (tshoes != 0)
        {
            CreateAttachmentByTexture(thomas.skeleton.FindSlot("shoes"), "levels/level6/shoes/" + tshoes);
        }
    }

    void onTextDone(bool allDone, int index)
    {
        // Once every line is done, elissa idles and thomas slides 10 units left over 0.5 s. elissa
        // moves 1 unit right over 1 s, and only then does lv7_5 play once.
        if (allDone)
        {
            setAnimation(elissa, "daijiren3");
            thomas.transform.DOBlendableLocalMoveBy(new Vector2(-10, 0), 0.5f);
                elissa.transform.DOBlendableLocalMoveBy(new Vector2(1f, 0), 1f).OnComplete(() =>
                {
                 var trackEntry =  elissa.AnimationState.SetAnimation(0, "lv7_5", false);
                 // Complete fires when the non-looping lv7_5 finishes, so the counter rises and
                 // the scene changes only after the animation has played.
                 trackEntry.Complete += (t) =>
                 {
                     AppConfigs.levelCount++;
                     SceneManager.LoadSceneAsync(MyScenesConfigs.InWater);
                 };
                });
        }
        else if (index == 1)
        {
            // After line index 1, rebecca moves 6 units right and thomas 4 units left, both over
            // 0.5 s.
            rebecca.transform.DOBlendableLocalMoveBy(new Vector2(6, 0), 0.5f);
            thomas.transform.DOBlendableLocalMoveBy(new Vector2(-4, 0), 0.5f);
        }
        else if (index == 2)
        {
            // The two animation pairs switch at each index from 2 to 6 and again from 8 to 10.
            // Index 7 has no branch, so the pair set at index 6 keeps playing through it.
            setAnimation(elissa, "daijiren3");
            setAnimation(thomas, "lv7_5");
        }
        else if (index == 3)
        {
            setAnimation(elissa, "lv7_4");
            setAnimation(thomas, "daiji_face");
        }
        else if (index == 4)
        {
            setAnimation(elissa, "daijiren3");
            setAnimation(thomas, "lv7_5");
        }
        else if (index == 5)
        {
            setAnimation(elissa, "lv7_4");
            setAnimation(thomas, "daiji_face");
        }
        else if (index == 6)
        {
            setAnimation(elissa, "daijiren3");
            setAnimation(thomas, "lv7_5");
        }
        else if (index == 8)
        {
            setAnimation(elissa, "lv7_4");
            setAnimation(thomas, "daiji_face");
        }
        else if (index == 9)
        {
            setAnimation(elissa, "daijiren3");
            setAnimation(thomas, "lv7_5");
        }
        else if (index == 10)
        {
            setAnimation(elissa, "lv7_4");
            setAnimation(thomas, "daiji_face");
        }
    }

    /// <summary>
    /// Replaces track 0 with a looping animation and is used for every pose after a line.
    /// </summary>
    void setAnimation(SkeletonAnimation ske, string name)
    {
        ske.AnimationState.SetAnimation(0, name, true);
    }

}
