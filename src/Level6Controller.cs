/*
 * Runs the interactive part of the boy's dressing level: items are dragged from the first scroll
 * view onto a target collider, and onSpriteEnterRect decides what happens. Clothing items (bottom,
 * top, shoes) are applied at once as variant 1 and recorded in GameConfigs.thomasData. Hair and
 * beard items instead spawn a moving tool image. The tool's coroutine posts onHairDone or
 * onBeardDone, which Level6Layer listens for. Each finished step calls judge, and the fifth call
 * shows the next button. toolSequence links a tool's start to its coroutine's cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;
using DG.Tweening;
using UnityEngine.UI;

public class Level6Controller : LevelController
{
    Collider2D curCollider;
    public SkeletonAnimation boy;

    Image curImage;
    /// <summary>
    /// Counts finished steps and is reset in Start. judge compares it for equality with 5, so calls
    /// after the fifth do not show the button again.
    /// </summary>
    int allCount;
    // The running tool's endless bobbing, killed before the tool is destroyed.
    Sequence toolSequence;

    /// <summary>
    /// These are compared with choosName. The value of bottom is buttom, the same string used as
    /// the boy's skeleton slot name, while its texture folder is named bottom.
    /// </summary>
    string bottom = "buttom";
    string top = "top";
    string hair = "hair";
    string beard = "beard";
    string shoes = "shoes";
    protected override void Start()
    {
        base.Start();
        allCount = 0;
        // The first view only lets items be dragged out. The second view only takes clicks, which
        // reach onSecondScrollViewClicked.
        scrollView1.canClick = false;
        scrollView1.canDrag = true;
        scrollView1.canScroll = false;
        scrollView1.setSpacing(15);

        scrollView2.canDrag = false;
        scrollView2.canClick = true;
    }


    protected override Sprite getSprite(int index)
    {
        // The sprite is looked up by choosName, not by index. The base sprite is used only when
        // the atlas gives none.
        Sprite assetSp = ResManager.Instance.GetAsset("levels/level6/level6_use.xml", ResManager.AssetPath.StreamingAssets).sprites[choosName];
        if (assetSp)
        {
            return assetSp;
        }
        return base.getSprite(index);

    }


    void judge()
    {
        allCount++;
        if (allCount == 5)
        {
            setNextVisibled(true);
        }
    }

    /// <summary>
    /// Marks a scroll item as used by adding a child image named done at local offset (30, -30).
    /// onSpriteEnterRect looks for that name first, so an item gets at most one mark.
    /// </summary>
    void addDone()
    {
        GameObject obj = new GameObject();
        obj.name = "done";
        Image im = obj.AddComponent<Image>();
        Texture2D tex = Resources.Load<Texture2D>("levels/level4/gougou");
        //生成sprite
        Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        im.sprite = sp;
        im.SetNativeSize();
        im.transform.SetParent(curImage.transform);
        im.transform.localScale = Vector3.one;
        im.transform.localPosition = new Vector2(30, -30);
    }
    protected override void onSpriteEnterRect(Collider2D collider)
    {
        curCollider = collider;
        // The item is found by name inside the first view's content, so scroll items must be named
        // like the atlas keys.
        curImage = scrollView1.sContent.Find(choosName).GetComponent<Image>();
        if (!curImage.transform.Find("done"))
        {
            addDone();
        }
        // Clothing is applied at once with no tool animation, always as variant 1.
        if (choosName == bottom || choosName == top || choosName == shoes)
        {
            judge();
            //主角本身的衣服
            if (choosName == bottom)
            {
                SingleTon<GameConfigs>.Instance.thomasData[GameConfigs.thomasBottom] = 1;
            }
            else if (choosName == shoes)
            {
                SingleTon<GameConfigs>.Instance.thomasData[GameConfigs.thomasShoes] = 1;
            }
            else if (choosName == top)
            {
                SingleTon<GameConfigs>.Instance.thomasData[GameConfigs.thomasTop] = 1;
            }
            string slotName = choosName;
            if (choosName == bottom)
            {
                slotName = "buttom";
            }
            Slot slot = boy.skeleton.FindSlot(slotName);
            // For top this gives levels/level6/top/1. Bottom is sent to the bottom folder because
            // its slot name is buttom.
            string path = "levels/level6/" + slotName + "/" + 1;
            if (choosName == bottom)
            {
                path = "levels/level6/bottom/1";
            }
            CreateAttachmentByTexture(slot, path);


            changeItem(choosName, 4);
            changeScrollView();
            Indicators.Instance.removeIndicator(collider.name);
            // Returning here skips removeCollider, so on the clothing path the target collider is
            // left in place.
            return;
        }
        else
        {
            // On the tool path the first view is hidden while the tool runs, and the tool's
            // coroutine shows it again.
            hideFirstScrollView();
            Image curMachine = createImage(choosName);
            if (choosName == hair)
            {
                AudioManager.Instance.PlaySoundEffect ("sounds/levels/level6/hair");
                // The hair tool sits 2 units left of the target collider and 1.1 units below it.
                curMachine.transform.position = curCollider.transform.position + new Vector3(-2, -1.1f);
                Sequence sequence = DOTween.Sequence();
                // Bobs 0.5 units up, then back down, each move taking 0.5 s. SetLoops(-1) repeats
                // it until onHairDone kills it.
                sequence.Append(curMachine.transform.DOBlendableMoveBy(new Vector3(0, 0.5f), 0.5f))
                .Append(curMachine.transform.DOBlendableMoveBy(new Vector3(0, -0.5f), 0.5f))
                .SetLoops(-1);
                sequence.Play();
                toolSequence = sequence;
                var sp =  showUnityParticle("prefeb/wind", curMachine.transform, new Vector3(100, 100, 0));
                sp.transform.localScale = new Vector3(1, 1, -1);
                StartCoroutine(onHairDone(curMachine));
            }
            if (choosName == beard)
            {
                AudioManager.Instance.PlaySoundEffect("sounds/levels/level6/elec");
                // The beard tool sits 0.5 units right of the target and 0.5 below it. It shakes
                // sideways by 0.5 units every 0.5 s until onBeardDone kills the sequence.
                curMachine.transform.position = curCollider.transform.position + new Vector3(.5f, -.5f);
                Sequence sequence = DOTween.Sequence();
                sequence.Append(curMachine.transform.DOBlendableMoveBy(new Vector3(-.5f, 0), 0.5f))
                .Append(curMachine.transform.DOBlendableMoveBy(new Vector3(.5f, 0), 0.5f))
                .SetLoops(-1);
                sequence.Play();
                toolSequence = sequence;
                StartCoroutine(onBeardDone(curMachine));
            }
            removeCollider(curCollider);
        }
    }


    /// <summary>
    /// Posts onHairDone twice, at 2.5 s and at 5 s, so the layer moves the hair texture forward two
    /// steps. At 6 s it counts the step, stops the bobbing, destroys the tool and shows the first
    /// view again.
    /// </summary>
    IEnumerator onHairDone(Image machine)
    {

        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(2.5f);
            SingleTon<NotificationCenter>.Instance.postNotificationEvent("onHairDone");
        }
        yield return new WaitForSeconds(1);
        judge();
        toolSequence.Kill();
        GameObject.Destroy(machine.gameObject);
        showFirstScrollView();
    }

    /// <summary>
    /// After 4 s the step is counted and the tool is removed. Only then is onBeardDone posted,
    /// once, and the layer hides the beard.
    /// </summary>
    IEnumerator onBeardDone(Image machine)
    {
        yield return new WaitForSeconds(4);
        judge();
        toolSequence.Kill();
        GameObject.Destroy(machine.gameObject);
        SingleTon<NotificationCenter>.Instance.postNotificationEvent("onBeardDone");
        showFirstScrollView();
    }
    /// <summary>
    /// Instantiates the normalImage prefab with the atlas sprite for name. It is parented to
    /// parent, or to canvas when parent is null, and SetNativeSize sizes it to that sprite.
    /// </summary>
    Image createImage(string name, Transform parent = null)
    {
        Image normalImage = Resources.Load<Image>("prefeb/normalImage");
        normalImage = GameObject.Instantiate(normalImage);
        normalImage.sprite = ResManager.Instance.GetAsset("levels/level6/level6_use.xml", ResManager.AssetPath.StreamingAssets).sprites[name];
        if (parent)
        {
            normalImage.transform.SetParent(parent);
        }
        else
        {
            normalImage.transform.SetParent(canvas);
        }
        normalImage.transform.localScale = Vector3.one;
        normalImage.SetNativeSize();
        return normalImage;
    }


    protected override void onSecondScrollViewClicked(int index, Vector3 nowPoint)
    {
        base.onSecondScrollViewClicked(index, nowPoint);
        // Shoes get a small particle at a fixed canvas point. Every other item gets a dress
        // particle offset (100, 200) from the boy's position.
        if (choosName == shoes)
        {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(80, -300));
        }
        else
        {
            showUGUIParticle("prefeb/dressParticle", canvas, boy.transform.position + new Vector3(100, 200));
        }
    }
}
