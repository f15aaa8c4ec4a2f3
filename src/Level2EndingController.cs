/*
 * Plays the level 2 ending. Start sets the timing, launches a particle effect, tilts the bottle
 * and schedules its removal, while onLoadComplete dresses the Elissa skeleton from the stored fish
 * outfit choices. initText supplies the subtitle lines, delays and voice files as three parallel
 * arrays, and changeText switches Elissa's animation when the second line starts.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Level2EndingController : LevelTextController
{
    public SkeletonAnimation elissa;
    public Transform bottle;
    protected override void Start()
    {
        // Assigned before base.Start, so any use of it inside base.Start already sees 3 seconds.
        beginDelay = 3.0f;
        base.Start();
        AudioManager.Instance.PlaySoundEffect("UI/magic", 1.0f, 0.2f);

        //初始化粒子
        Particle2DUGUI prefab = Resources.Load<Particle2DUGUI>("prefeb/dressParticle");
        prefab = Instantiate(prefab);
        prefab.transform.SetParent(GameObject.Find("Canvas").transform);
        prefab.transform.localScale = Vector3.one;
        prefab.rectTransform.localPosition = new Vector3(0, -50, -100);
        prefab.Play();

        bottle.DORotate(new Vector3(0, 0, -60), 0.5f);
        StartCoroutine(showDialog());
    }

    //初始化服装
    protected override void onLoadComplete()
    {
        base.onLoadComplete();
        // The dictionary indexer throws if a key is missing; a stored value of 0 either skips a
        // part or falls back to a default texture.
        Dictionary<string, int> dataElissa = SingleTon<GameConfigs>.Instance.fishData;
        //hair
        //1_2 1_1/ 选中的 2_2 2_1
        int hair = dataElissa[GameConfigs.fishHair];
        if (hair != 0)
        {
            // Hair needs two textures: choice 3 loads levels/level1/hair/3_1 and 3_2, and 0 uses
            // the 1_1 and 1_2 pair instead.
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_1"), "levels/level1/hair/" + hair + "_1");
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_2"), "levels/level1/hair/" + hair + "_2");
        }
        else
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_1"), "levels/level1/hair/1_1");
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("hair_2"), "levels/level1/hair/1_2");
        }
        //necklace
        int necklace = dataElissa[GameConfigs.fishNecklace];
        // Necklace, top, earrings and headwear have no fallback, so with 0 the slot keeps the
        // attachment the skeleton already has.
        if (necklace != 0)
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/necklace"), "levels/level1/necklace/" + necklace);
        }
        //top
        int top = dataElissa[GameConfigs.fishTop];
        if (top != 0)
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/top"), "levels/level1/top/" + top);
        }
        //dress
        int dress = dataElissa[GameConfigs.fishBottom];
        if (dress != 0)
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/dress_1"), "levels/level1/dress/" + dress + "_1");
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/dress_2"), "levels/level1/dress/" + dress + "_2");
        }
        else
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/dress_1"), "levels/level1/dress/dress_1");
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/dress_2"), "levels/level1/dress/dress_2");
        }

        int earrings = dataElissa[GameConfigs.fishEarring];
        if (earrings != 0)
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/earrings"), "levels/level1/earrings/" + earrings);
        }

        int headwear = dataElissa[GameConfigs.fishHead];
        if (headwear != 0)
        {
            CreateAttachmentByTexture(elissa.skeleton.FindSlot("fishdress/headwear"), "levels/level1/headwear/" + headwear);
        }
    }

    IEnumerator showDialog()
    {
        // Waits 3.3 seconds, then removes the bottle and loops the lv2_7 animation.
        yield return new WaitForSeconds(1.1f + 2.2f);
        Destroy(bottle.gameObject);
        elissa.AnimationState.SetAnimation(0, "lv2_7", true);
    }

    //出现文字
    protected override void initText()
    {
        words = new string[] { "Oh my God! Real human legs!", "WOW! This is so cool! Thank you so much, Rebecca!" };
        // Index i of words, delay and sounds describes the same line, so the three arrays must
        // stay the same length; here the delays are 2.4 and 3.9 seconds.
        delay = new float[] { 0.5f + 1.9f, 0.5f + 3.4f };
        sounds = new string[] { "sounds/elissa/level2/oh", "sounds/elissa/level2/wow" };
    }

    protected override void changeText(int index)
    {
        // Index 1 is the second line; it sets the same looping lv2_7 animation that showDialog
        // sets.
        if (index == 1)//wow
        {
            elissa.AnimationState.SetAnimation(0, "lv2_7", true);
        }
    }
}
