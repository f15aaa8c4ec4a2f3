/*
 * Plays the level 7 ending. onLoadComplete dresses Elissa from her swim choices and Thomas from
 * his outfit choices. As the lines advance, changeText freezes the characters and reveals Rebecca
 * and the gray overlay. After the last line the screen goes black, a closing sentence is typed out
 * and a "jumpNextScene" notification is posted, which LevelEndingManager handles.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Level7EndingController : LevelTextController
{
    public SkeletonAnimation elissa;
    public SkeletonAnimation boy;
    public SkeletonAnimation rebecca;
    public Image gray;
    public Image black;
    public Text endText;

    protected override void Start()
    {
        base.Start();
        AudioManager.Instance.PlayBgMusic("sounds/bg/LV.7-2 elissa_fall_into_water", true);
        //boy beard
        boy.skeleton.FindSlot("beard2").a = 0f;
        boy.skeleton.FindSlot("beard1").a = 0f;
        //rebecca
        rebecca.GetComponent<MeshRenderer>().enabled = false;
    }

    protected override void onLoadComplete()
    {
        base.onLoadComplete();

        //--------elissa-------------------
        Dictionary<string, int> dataElissa = SingleTon<GameConfigs>.Instance.elissaSwimData;
        //swimsuits
        int swimsuit = dataElissa[GameConfigs.elissaSwimSuit];
        if (swimsuit != 0)
        {
            // Swimsuit choice n puts n_2 on swimsuit_4 and n_1 on swimsuit_3; 0 leaves both slots
            // as they are.
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/swimsuit_4"), "levels/level5/swimsuit/" + swimsuit + "_2");
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/swimsuit_3"), "levels/level5/swimsuit/" + swimsuit + "_1");
        }

        //shoes
        int shoes1 = dataElissa[GameConfigs.elissaShoes1];
        if (shoes1 != 0)
        {
            // Unlike the swimsuit, shoes_2 gets the bare number, so choice 2 loads
            // levels/level5/shoes/2 and 2_1.
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/shoes_2"), "levels/level5/shoes/" + shoes1);
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("humandress/shoes_1"), "levels/level5/shoes/" + shoes1 + "_1");
        }

        //---------boy--------------------
        Dictionary<string, int> dataBoy = SingleTon<GameConfigs>.Instance.thomasData;

        //ttop
        int ttop = dataBoy[GameConfigs.thomasTop];
        // Thomas's top, bottom and shoes come from level6 folders and are replaced only when their
        // choice is not 0.
        if (ttop != 0)
        {
            CreateAttachmentByTexture(boy.skeleton.FindSlot("top"), "levels/level6/top/" + ttop);
        }

        //tbottom
        int tbottom = dataBoy[GameConfigs.thomasBottom];
        if (tbottom != 0)
        {
            CreateAttachmentByTexture(boy.skeleton.FindSlot("buttom"), "levels/level6/bottom/" + tbottom);
        }
        //tshoes
        int tshoes = dataBoy[GameConfigs.thomasShoes];
        if (tshoes != 0)
        {
            CreateAttachmentByTexture(boy.skeleton.FindSlot("shoes"), "levels/level6/shoes/" + tshoes);
        }
    }

    protected override void initText()
    {
        words = new string[] { "Oh NO! Help me!", "What!! What's happening. Elissa... you are a... mermaid.", "Now Thomas knows Elissa is a mermaid.", "There are only two choices for her." ,
        "One, go back to the ocean and never come back.", "Two, I can remove everyone's memory of Elissa.", "But Thomas will forget Elissa too."};
        delay = new float[] { 1.8f, 5.5f, 2.9f, 1.9f,
        0.5f + 2.9f, 0.5f + 3, 0.5f + 2.5f};
        sounds = new string[] {"sounds/elissa/level7/oh", "sounds/thomas/level7/what", "sounds/rebecca/level7/know", "sounds/rebecca/level7/choice", "sounds/rebecca/level7/one", "sounds/rebecca/level7/two",
        "sounds/rebecca/level7/but"};
    }

    protected override void onTextDone(bool allDone, int index)
    {
        // After the last line Rebecca is destroyed and the black cover starts the typed ending;
        // otherwise the line's index goes to changeText.
        if (allDone)
        {
            Destroy(rebecca.gameObject);
            black.gameObject.SetActive(true);
            StartCoroutine(putInWords());
        }
        else
        {
            changeText(index);
        }

    }

    IEnumerator putInWords()
    {
        AudioManager.Instance.PlaySoundEffect("UI/Type");
        string words = "What will Elissa choose? Stay tuned for our next app!";
        // Adds one character every 0.1 s, so the 53-character sentence takes about 5.3 s, followed
        // by a 1 s wait before posting.
        for (int i = 0; i < words.Length; i++)
        {
            endText.text = words.Substring(0, i + 1);
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1.0f);
        SingleTon<NotificationCenter>.Instance.postNotificationEvent("jumpNextScene", null);
    }

    protected override void changeText(int index)
    {
        if (index == 1)//what
        {
            setAnimation(boy, "lv7_7");
            elissa.AnimationState.SetAnimation(0, "girl", false);
            // timeScale 0 freezes Elissa on the current pose of the non-looping girl animation.
            elissa.timeScale = 0;
        }
        else if (index == 2)
        {
            // At index 2 both characters are frozen while Rebecca and the gray overlay appear.
            boy.timeScale = 0;
            gray.enabled = true;
            rebecca.GetComponent<MeshRenderer>().enabled = true;
        }
    }

    private void setAnimation(SkeletonAnimation ske, string name)
    {
        ske.AnimationState.SetAnimation(0, name, true);
    }
}
