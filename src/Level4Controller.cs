/*
 * Drives the bicycle-repair level's tools. Dropping an item from the first scroll view onto a
 * collider dispatches by item name to the balloon, pump, paint sprayer, brush or gear mini-game.
 * Each tool hides the first scroll view, runs a looping DOTween animation or a timed coroutine,
 * then removes the collider and shows the scroll view again. The pump, paint and brush tools then
 * post "putAirIn", "paintDone" or "brashDone" with the collider's index for the layer to update
 * the skeleton. judge counts finished steps and reveals Next at ten, and addDone puts a check mark
 * on a tool's icon once all its tasks are done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using DG.Tweening;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine.EventSystems;

public class Level4Controller : LevelController
{

    /// <summary>
    /// Only the balloon slot of this skeleton is used here; the layer handles the rest.
    /// </summary>
    public SkeletonAnimation bicycle;

    /// <summary>
    /// Item names matched against choosName; the pump, brush and paint names are also sprite keys
    /// in level4_use.xml for the tool images.
    /// </summary>
    private string ballon = "ballon";
    private string pump = "daqitong";
    private string gear = "gear";
    private string brash = "shuazi";
    private string paint = "penqi";
    /// <summary>
    /// GUID returned by PlayMusic for the looping pump or brush sound, kept so that exact sound can
    /// be stopped later.
    /// </summary>
    private string soundName = string.Empty;
    public Image arrow;
    /// <summary>
    /// allCount counts every finished step for judge; the per-tool counters decide when that tool's
    /// check mark appears.
    /// </summary>
    private int allCount;
    private int pumpCount;
    private int brashCount;
    private int paintCount;
    /// <summary>
    /// Set again on every drop; the paint and brush coroutines read curCollider after their 3 s
    /// wait, so they act on whatever was dropped last.
    /// </summary>
    private Collider2D curCollider;
    private Image curImage;
    private Spine.Slot ball;
    // The endless tweens of the arrow and of the running tool, killed when they are done with.
    private Sequence arrowSequence;
    private Sequence toolSequence;
    protected override void Start()
    {
        base.Start();
        // The first list can only be dragged onto colliders, while the second list is only
        // clicked.
        scrollView1.canClick = false;
        scrollView1.canDrag = true;
        scrollView1.canScroll = false;
        scrollView1.setSpacing(20);

        scrollView2.canDrag = false;
        scrollView2.canClick = true;
        ball = bicycle.skeleton.FindSlot("balloon");
        setNextVisibled(false);
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("closeGearLayer", onGearLayerClose);
    }

    protected override void onBackClicked()
    {
        // Counted before the base handler runs, so the back step is one of the ten.
        judge();
        base.onBackClicked();
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level4/ballon", 1f, 0f);

    }

    void judge()
    {
        allCount++;
        // The == test fires once, on exactly the tenth step; later calls do nothing.
        if (allCount == 10)
        {
            setNextVisibled(true);
        }

    }

    void onGearLayerClose(Notification notifi)
    {
        // The first game datum is true when the gear game was completed. In that case the gear
        // task is marked and counted; in every case the first list comes back.
        bool isfinish = (bool)notifi.getGameDatas()[0];
        if (isfinish)
        {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(0, 0, 0));
            AudioManager.Instance.PlaySoundEffect("sounds/levels/level4/pannel", 1f, 0f);
            removeCollider(curCollider);
            addDone();
            judge();

        }
        showFirstScrollView();

    }

    protected override Sprite getSprite(int index)
    {
        // The sprite is looked up by choosName, and index is ignored; only if the result tests
        // false under Unity's null check does the base lookup run.
        Sprite assetSp = ResManager.Instance.GetAsset("levels/level4/level4_use.xml", ResManager.AssetPath.StreamingAssets).sprites[choosName];
        if (assetSp)
        {
            return assetSp;

        }
        return base.getSprite(index);

    }


    public override void onNextClicked()
    {

        AppConfigs.levelCount++;
        // Next is disabled so a second click cannot raise levelCount again during the 2 s wait.
        setNextEnabled(false);
        AppConfigs.judgeMapLock();
        AudioManager.Instance.PlaySoundEffect("UI/magic", 1f, 0f);
        showUnityParticle("prefeb/particles_finishlevel", canvas, new Vector3(0, -561, 90));
        // change waits 2 s so the finish particles can play before the ending scene loads.
        StartCoroutine(change());
    }

    IEnumerator change()
    {
        yield return new WaitForSeconds(2f);
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(MyScenesConfigs.Level4EndingScene);
    }

    protected override void onSpriteEnterRect(Collider2D collider)
    {
        curCollider = collider;
        curImage = scrollView1.sContent.Find(choosName).GetComponent<Image>();

       
        // The balloon finishes at once, without hiding the list. The second list switches to 4
        // balloon choices and the slot shows texture levels/level4/1, the same path the layer
        // builds for list index 0.
        if (choosName == ballon)
        {
            //小球
            addDone();
            changeItem(choosName, 4);
            changeScrollView();
            Indicators.Instance.removeIndicator(collider.name);
            ball.a = 1;

            Texture2D tx = Resources.Load<Texture2D>("levels/level4/1");

            SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(ball, tx);
            removeCollider(curCollider);
            return;
        }
        else if (choosName == pump)
        {
          
            //大气筒
            hideFirstScrollView();
            //箭头
            arrow.enabled=true;
            // The pump image sits 0.3 units above the collider; the arrow is offset (1, 1),
            // rotated 270 degrees, and bounces 20 px until onPumbClicked stops it.
            Image pumpImage = this.createImage("daqitong1");
            pumpImage.transform.position = (curCollider.transform.position + new Vector3(0, 0.3f, 0));
            arrow.transform.position = pumpImage.transform.position + new Vector3(1, 1, 0);
            arrow.rectTransform.eulerAngles = new Vector3(0, 0, 270);
            Sequence seq = DOTween.Sequence();
            seq.Append(arrow.transform.DOBlendableLocalMoveBy(new Vector2(20, 0), 0.5f));
            // SetLoops is called on the sequence that Append returns, so the whole 0.5 s out and
            // back loops until the pump is clicked.
            seq.Append(arrow.transform.DOBlendableLocalMoveBy(new Vector2(-20, 0), 0.5f)).SetLoops(-1);
            seq.Play();
            arrowSequence = seq;
            EventTriggerListener.Get(pumpImage.gameObject).OnClick += onPumbClicked;
           
        }
        else if (choosName == paint)
        {
            hideFirstScrollView();

            // The sprayer is placed 1 unit right and 0.7 below the collider; its nozzle child at
            // local (-80, 90) jitters 0.05 units every 0.1 s while onPaintDone waits.
            Image paint = this.createImage("penqi");
  
            paint.transform.position = (curCollider.transform.position + new Vector3(1, -0.7f, 0));
            Image part = this.createImage("penqi2", paint.transform);
            part.transform.localPosition = (new Vector3(-80, 90, 0));
            Sequence seq = DOTween.Sequence();
            seq.Append(part.transform.DOBlendableMoveBy(new Vector3(-0.05f, 0, 0), 0.1f));
            seq.Append(part.transform.DOBlendableMoveBy(new Vector3(0.05f, 0, 0), 0.1f)).SetLoops(-1);
            seq.Play();
            toolSequence = seq;
            StartCoroutine(onPaintDone(paint));
        }
        else if (choosName == brash)
        {
            hideFirstScrollView();
            // The looping brush sound's GUID is kept for onBrashDone to stop.
            soundName = AudioManager.Instance.PlayMusic("sounds/levels/level4/brash1", 1f, true, false);
           Image brash= createImage("shuazi");
            brash.transform.position = (curCollider.transform.position+new Vector3(0, 0, 0));
            Sequence seq = DOTween.Sequence();

            // The brush sways 0.2 units left and back over 1 s, looping until onBrashDone kills
            // it.
            seq.Append(brash.transform.DOBlendableMoveBy(new Vector3(-0.2f, 0, 0), 0.5f));
            seq.Append(brash.transform.DOBlendableMoveBy(new Vector3(0.2f, 0, 0), 0.5f)).SetLoops(-1);

            seq.Play();
            toolSequence = seq;
            StartCoroutine(onBrashDone( brash));
        }
        else if (choosName == gear)
        {
            hideFirstScrollView();
            // The GearGame prefab runs under the canvas; its result comes back through the
            // closeGearLayer notification.
            GameObject go=Resources.Load<GameObject>("prefeb/GearGame");
            go = Object.Instantiate(go);
            go.transform.SetParent(canvas);
            go.transform.localScale=Vector3.one;
        }

    
    }

    IEnumerator onPaintDone(Image paint)
    {
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level4/machine", 1f, 0f);
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level4/use", 1f, 0f);
        // The index is read before the wait. The layer hides scratch[number - 1], so painted
        // colliders are expected to report 1 to 3.
        int paintIndex = SingleTon<CollisionManager>.Instance.getColliderIndex(curCollider);
        yield return new WaitForSeconds(3f);

        showUGUIParticle("prefeb/smallParticle", canvas, curCollider.transform.localPosition);
        removeCollider(curCollider);
        toolSequence.Kill();
        UnityEngine.Object.Destroy(paint.gameObject);
        showFirstScrollView();

        List<object> data = new List<object>();
        data.Add(paintIndex);
        postNotice("paintDone", data);
        paintCount++;
        // The check mark appears only on the third painted scratch.
        if (paintCount == 3)
        {
            addDone();
        }
        judge();
    }

    IEnumerator onBrashDone(Image brash)
    {
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level4/brash", 1f, 0f);

        // Same flow as onPaintDone, plus stopping the looping brush sound by its GUID; the layer
        // hides dirty[number - 1].
        int brashIndex = SingleTon<CollisionManager>.Instance.getColliderIndex(curCollider);
        
        yield return new WaitForSeconds(3f);
        showUGUIParticle("prefeb/smallParticle", GameObject.Find("Canvas/collisionLayer").transform, curCollider.transform.localPosition);

        AudioManager.Instance.StopMusicByGUID(soundName);

        removeCollider(curCollider);
        toolSequence.Kill();
        UnityEngine.Object.Destroy(brash.gameObject);
        showFirstScrollView();

        List<object> data = new List<object>();
        data.Add(brashIndex);
        postNotice("brashDone", data);
        brashCount++;
        if (brashCount == 3)
        {
            addDone();
        }
        judge();

    }


    void onPumbClicked(GameObject go,PointerEventData eventData)
    {
        arrow.enabled = false;
        arrowSequence.Kill();
        // Unsubscribing means a second click on the same pump does not start another inflation.
        EventTriggerListener.Get(go).OnClick -= onPumbClicked;
     Image pump=  go.GetComponent<Image>();
     int wheelIndex=  SingleTon<CollisionManager>.Instance.getColliderIndex(curCollider);
     removeCollider(curCollider);
     soundName = AudioManager.Instance.PlayMusic("sounds/levels/level4/tool", 1f, true, false);

     StartCoroutine(putAirIn(pump, wheelIndex));
     // Counted on the click, not after the animation, so the check mark appears as soon as the
     // second wheel is clicked.
     pumpCount++;
     if (pumpCount == 2)
     {
         addDone();
     }
    }

    IEnumerator putAirIn(Image pump,int wheelIndex)
    {

        // Two pump strokes alternate the sprites every 0.5 s and post "putAirIn" with stage 1,
        // then stage 2, plus the wheel index. The layer loads texture stage+1, e.g. wheel 1 goes
        // to 4front_wheel2, then 4front_wheel3. The whole run takes 2 s.
        AssetOfStreamingAssets aos = ResManager.Instance.GetAsset("levels/level4/level4_use.xml", ResManager.AssetPath.StreamingAssets);
        pump.sprite = aos.sprites["daqitong1"];
        yield return new WaitForSeconds(0.5f);
         pump.sprite = aos.sprites["daqitong"];
         List<object> data = new List<object>();
         data.Add(1);
         data.Add(wheelIndex);
         postNotice("putAirIn", data);
        yield return new WaitForSeconds(0.5f);
        pump.sprite = aos.sprites["daqitong1"];
        yield return new WaitForSeconds(0.5f);
        pump.sprite = aos.sprites["daqitong"];
        // The same list object is cleared and refilled for the second notice.
        data.Clear();
        data.Add(2);
        data.Add(wheelIndex);
        postNotice("putAirIn", data);

        yield return new WaitForSeconds(0.5f);
      
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level4/airgun", 1f, 0f);
        AudioManager.Instance.StopMusicByGUID(soundName);
        showUGUIParticle("prefeb/smallParticle", GameObject.Find("Canvas/collisionLayer").transform, pump.transform.localPosition);
        UnityEngine.Object.Destroy(pump.gameObject);
        showFirstScrollView();
        judge();

    }


    /// <summary>
    /// 添加标记免得玩家忘记
    /// </summary>
    void addDone()
    {

        // Builds a check mark from the gougou texture at (30, -30) on curImage, so curImage must
        // already be set by a drop.
        GameObject done = new GameObject();
        done.name = "done";
        Image im = done.AddComponent<Image>();
        Texture2D tx = Resources.Load<Texture2D>("levels/level4/gougou");
        Sprite sp = Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height), new Vector2(0.5f, 0.5f));
        im.sprite = sp;
        im.SetNativeSize();
        im.transform.SetParent(curImage.transform);
        im.transform.localScale = Vector3.one;
        im.transform.localPosition = new Vector2(30, -30);

    }

    /// <summary>
    /// Instantiates the normalImage prefab with the named sprite from level4_use.xml, parents it to
    /// parent or else the canvas, then resets scale and uses native size.
    /// </summary>
    private Image createImage(string name, Transform parent = null)
    {
        AssetOfStreamingAssets aos = ResManager.Instance.GetAsset("levels/level4/level4_use.xml", ResManager.AssetPath.StreamingAssets);
        Image normalImage = Resources.Load<Image>("prefeb/normalImage");
        normalImage = GameObject.Instantiate(normalImage);
        normalImage.sprite = aos.sprites[name];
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

    private void postNotice(string name, List<object> list = null, GameObject go = null)
    {
        // With no list and no object, a null notification is posted.
        Notification notification = null;
        if (list != null || go != null)
        {
            notification = new Notification();
           
            if (go != null)
            {
                notification.setGameObject(go);
            }
            if (list != null)
            {
                notification.setGameDatas(list);
            }

        }

        SingleTon<NotificationCenter>.Instance.postNotificationEvent(name, notification);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Matches the subscription in Start.
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("closeGearLayer", onGearLayerClose);
    }

}
