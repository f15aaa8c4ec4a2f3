/*
 * Serves as a base component for a level screen: two TouchScrollRect lists that slide in and out
 * of view, a drag image made from list items, map, next and camera buttons on the Canvas, and
 * Spine attachments retextured from streaming assets. Start wires the lists' callbacks and builds
 * the buttons. A click in the first list stores choosName and swaps to the second list; a click in
 * the second list posts onListViewClicked with the index and that name. Dragging an item creates a
 * UGUIDrag that receives the drag events until the drag ends or the image hovers a collider, and
 * subclasses react through the virtual hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Spine;


public class LevelController : MonoBehaviour {
    protected TouchScrollRect scrollView2 = null;
    protected TouchScrollRect scrollView1 = null;
    protected bool isFirstShow = true;
    /// <summary>
    /// Horizontal world offset around oldPosition: a shown list tweens to +1.61 on x and a hidden
    /// one to -1.61.
    /// </summary>
    private float scrollOffset = 1.61f;
    /// <summary>
    /// Taken from the first list in Start and used as the base for both lists, so the two share the
    /// same shown and hidden spots.
    /// </summary>
    private Vector3 oldPosition = Vector3.zero;
    protected UGUIDrag moveSprite = null;
    /// <summary>
    /// Name of the item last clicked or dragged in the first list. It names the drag image and the
    /// second list's items, and it is sent with second-list clicks.
    /// </summary>
    protected string choosName = string.Empty;
    /// <summary>
    /// Set by removeCollider and consumed by the next Update, which clears it.
    /// </summary>
    private string colliderName = string.Empty;

    protected Transform canvas;
    protected Button cameraBtn;
    private Button nextBtn;
    private Button mapBtn;
    public ScreenCaptureRect screenRect;
    /// <summary>
    /// Holds one loaded texture per slot; the texture is freed when the slot is loaded again and on
    /// destroy.
    /// </summary>
    private Dictionary<Slot, Texture2D> _cache = new Dictionary<Slot, Texture2D>();

    private void Update() {
        // The check runs on a frame after the removal: when the collision manager has no colliders
        // left under the name, the matching first-list item is disabled. The name is cleared even
        // without a first list, so each removal is checked once.
        if (colliderName != string.Empty) {
            if (scrollView1 != null) {
                Collider2D[] cs = SingleTon<CollisionManager>.Instance.getCollidersByName(colliderName);
                if (cs == null || cs.Length == 0) {
                    scrollView1.setItemEnabled(colliderName, false);
                }
            }
            colliderName = string.Empty;
        }
    }

    protected void removeCollider(Collider2D collider) {
        colliderName = collider.name;
        SingleTon<CollisionManager>.Instance.removeCollider(colliderName);
        Destroy(collider.gameObject);
        if (scrollView1 != null) {
            // Maps the collider to the first first-list item whose name it contains; for example,
            // collider hat_2 and item hat give hat. With no match, the full collider name is kept
            // for the check.
            foreach(Image img in scrollView1.getItems()) {
                if (colliderName.Contains(img.name)) {
                    colliderName = img.name;
                    break;
                }
            }
        }
    }

    protected virtual void Start() {
        // onLoadComplete removes this registration itself, so an override that skips the base call
        // keeps listening until OnDestroy.
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent(AppConfigs.LoadedComplate, onLoadComplete);
        Transform first = transform.Find("scroll1");
        if (first) {
            scrollView1 = first.GetComponent<TouchScrollRect>();
            oldPosition = scrollView1.transform.position;
            scrollView1.clickEvent = onFirstChooseClicked;
            scrollView1.dragBeginEvent = onFirstScrollViewDragBegan;
            scrollView1.dragEndEvent = onScrollViewDragEnded;
            scrollView1.dragEvent = onScrollViewDraged;
            scrollView1.touchLocked = onScrollViewLockUsed;
            scrollView1.canDrag = false;
            scrollView1.canClick = true;
            scrollView1.canScroll = true;
        }
        Transform second = transform.Find("scroll2");
        if (second) {
            scrollView2 = second.GetComponent<TouchScrollRect>();
            scrollView2.clickEvent = onSecondChooseClicked;
            scrollView2.dragBeginEvent = onSecondScrollViewDragBegan;
            scrollView2.dragEndEvent = onScrollViewDragEnded;
            scrollView2.dragEvent = onScrollViewDraged;
            scrollView2.touchLocked = onScrollViewLockUsed;
            scrollView2.canDrag = false;
            scrollView2.canClick = true;
            scrollView2.canScroll = true;
            scrollView2.setSpacing(40);
            scrollView2.tipName = "prefeb/tip";
            Transform back = second.Find("back");
            if (back) {
                back.GetComponent<Button>().onClick.AddListener(onBackClicked);
            }
        }

        // The rest of the setup needs an object named Canvas.
        canvas = GameObject.Find("Canvas").transform;
        mapBtn = Resources.Load<Button>("prefeb/map");
        mapBtn = Instantiate<Button>(mapBtn);
        mapBtn.GetComponent<UITouchScale>().onTouchClick.AddListener(onMapClicked);
        RectTransform mapRect = mapBtn.GetComponent<RectTransform>();
        mapRect.SetParent(canvas);
        mapRect.localScale = Vector3.one;
        // Zeroes local z after parenting while keeping x and y.
        mapRect.localPosition = mapRect.localPosition - new Vector3(0,0, mapRect.localPosition.z);
        // The map and next buttons get y offsets of -20 and -120 from their anchors.
        mapRect.anchoredPosition = new Vector3(-20, -20, 0);

        nextBtn = Resources.Load<Button>("prefeb/next");
        nextBtn = Instantiate<Button>(nextBtn);
        nextBtn.GetComponent<UITouchScale>().onTouchClick.AddListener(onNextClicked);
        RectTransform nextRect = nextBtn.GetComponent<RectTransform>();
        nextRect.SetParent(canvas);
        nextRect.localScale = Vector3.one;
        nextRect.localPosition = nextRect.localPosition - new Vector3(0, 0, nextRect.localPosition.z);
        nextRect.anchoredPosition = new Vector3(-20, -120, 0);
        // Hides only the Image; the Button component stays enabled until setNextEnabled changes
        // it.
        setNextVisibled(false);

        GameObject screen = new GameObject();
        screen.name = "camera";
        cameraBtn = screen.AddComponent<Button>();
        RectTransform cameraRect = screen.AddComponent<RectTransform>();
        Image img = screen.AddComponent<Image>();
        cameraRect.SetParent(GameObject.Find("Canvas").transform);
        cameraBtn.onClick.AddListener(onCameraClicked);
        Texture2D t = Resources.Load<Texture2D>("levels/public_btn_photo");
        Sprite sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
        img.sprite = sprite;
        img.SetNativeSize();
        cameraRect.localScale = Vector3.one;
        // Putting the pivot and anchors at the top-left corner places the camera button 20 units
        // in from that corner.
        cameraRect.pivot = new Vector2(0, 1);
        cameraRect.anchorMax = new Vector2(0, 1);
        cameraRect.anchorMin = new Vector2(0, 1);
        cameraRect.anchoredPosition = new Vector2(20, -20);
        cameraRect.localPosition = cameraRect.localPosition - new Vector3(0, 0, cameraRect.localPosition.z);
    }

    protected virtual void onCameraClicked() {
        // Needs screenRect to be assigned; the captured texture is handed to the photo banner,
        // which is parented to the Canvas.
        Texture2D texture = screenRect.Capture();
        AudioManager.Instance.PlaySoundEffect("UI/camera");
        Transform photoBanner = Resources.Load<Transform>("prefeb/photobanner");
        photoBanner = Instantiate(photoBanner);
        photoBanner.SetParent(GameObject.Find("Canvas").transform);
        photoBanner.localScale = Vector3.one;
        photoBanner.localPosition = new Vector3(0.55f, 0, 0);
        photoBanner.GetComponent<photoImage>().setTexture(texture);
    }

    protected virtual void onScrollViewLockUsed(int index, PointerEventData data) {

    }

    public virtual void onNextClicked() {
        // The Button components are switched off first, levelCount is raised and judgeMapLock is
        // called; change then waits two seconds before it posts OnSceneDone.
        cameraBtn.enabled = false;
        mapBtn.enabled = false;
        setNextEnabled(false);
        AppConfigs.levelCount++;
        AppConfigs.judgeMapLock();
        showUnityParticle("prefeb/particles_finishlevel", canvas, new Vector3(0, -561, 1));
        AudioManager.Instance.PlaySoundEffect("UI/magic");
        StartCoroutine(change());
    }

    private void onMapClicked() {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        // Unlike onNextClicked, this posts OnSceneDone at once, with no map lock check, particles
        // or delay, though levelCount is still raised.
        setNextEnabled(false);
        AppConfigs.levelCount ++;
         SingleTon<NotificationCenter>.Instance.postNotificationEvent(AppConfigs.OnSceneDone);
    }
    IEnumerator change() {
        yield return new WaitForSeconds(2);
        SingleTon<NotificationCenter>.Instance.postNotificationEvent(AppConfigs.OnSceneDone);

    }

    protected void setNextVisibled(bool visible) {
        if (nextBtn.GetComponent<Image>().enabled != visible) {
            nextBtn.GetComponent<Image>().enabled = visible;
        }
    }

    protected void setNextEnabled(bool enable) {
        nextBtn.enabled = enable;
    }

    protected virtual void OnDestroy() {
        foreach(Texture2D tex in _cache.Values) {
            DestroyImmediate(tex);
        }
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent(AppConfigs.LoadedComplate, onLoadComplete);
    }

    protected virtual void onBackClicked() {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        changeScrollView();
    }

    protected virtual void onFirstScrollViewClicked(int index, Vector3 nowPoint) {
    }

    protected virtual void onSecondScrollViewClicked(int index, Vector3 nowPoint) {
    }

    private void onFirstChooseClicked(int index, PointerEventData data) {
        AudioManager.Instance.PlaySoundEffect("UI/show");
        choosName = scrollView1.getItems()[index].name;
        // The hook runs after choosName is set, so overrides can read it. The second list's tip is
        // then reset to its first item before the lists swap.
        onFirstScrollViewClicked(index, data.position);
        scrollView2.setTip(0);
        changeScrollView();
    }

    private void onSecondChooseClicked(int index, PointerEventData data) {
        AudioManager.Instance.PlaySoundEffect("UI/show");
        // Listeners of onListViewClicked get game data with two entries: the clicked index, then
        // choosName from the first list.
        Notification noti = new Notification();
        List<object> gameDatas = new List<object>();
        gameDatas.Add(index);
        gameDatas.Add(choosName);
        noti.setGameDatas(gameDatas);
        SingleTon<NotificationCenter>.Instance.postNotificationEvent("onListViewClicked", noti);
        onSecondScrollViewClicked(index, data.position);
        scrollView2.setTip(index);
    }

    protected void onScrollViewDraged(int index, PointerEventData data) {
        if (moveSprite) {
            moveSprite.OnDrag(data);
        }
    }

    private void onFirstScrollViewDragBegan(int index, PointerEventData data) {
        Image current = scrollView1.getItems()[index];
        choosName = current.name;
        // A subclass may supply a different sprite through getSprite; otherwise the item's own
        // sprite is dragged.
        Sprite sprite = getSprite(index);
        if (sprite == null) {
            sprite = current.sprite;
        }
        createMoveImage(data, sprite);
    }

    protected void CreateAttachmentByTexture(Slot slot, string path) {
        ResManager.Instance.LoadTexture2DFromStreamingAsset(path + ".png", (tt) => {
            // Once this object is gone, OnDestroy has freed the cache, so the texture is freed too.
            if (!this) {
                DestroyImmediate(tt);
                return;
            }
            // A second load for the same slot destroys the earlier texture before GameHelper swaps
            // in the new one and the cache keeps it.
            if (_cache.ContainsKey(slot)) {
                DestroyImmediate(_cache[slot]);
            }
            SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(slot, tt);
            _cache[slot] = tt;
        });
    }

    /// <summary>
    /// The default returns null, so both drag handlers fall back to the list item's sprite. The
    /// same override is called with each list's own index.
    /// </summary>
    protected virtual Sprite getSprite(int index) {
        return null;
    }

    private void onSecondScrollViewDragBegan(int index, PointerEventData data) {
        Sprite sprite = getSprite(index);
        if (sprite == null) {
            sprite = scrollView2.getItems()[index].sprite;
        }
        createMoveImage(data, sprite);
    }

    private void onScrollViewDragEnded(int index, PointerEventData data) {
        if (moveSprite) {
            moveSprite.OnEndDrag(data);
        }
        // After the end is forwarded, the drag image is removed; destroyMoveSprite does nothing if
        // the hover handler already removed it.
        destroyMoveSprite();
    }

    void createMoveImage(PointerEventData data,Sprite sprite) {
        moveSprite = Resources.Load<UGUIDrag>("prefeb/dragImage");
        moveSprite = Instantiate<UGUIDrag>(moveSprite);
        // Placed at the pointer's world position with z 10; SetParent then keeps that world
        // position under the Canvas.
        moveSprite.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(data.position).x, Camera.main.ScreenToWorldPoint(data.position).y, 10);
        moveSprite.transform.SetParent(canvas);
        moveSprite.transform.localScale = Vector3.one;
        //设置UGUIDrag参数
        Image img = moveSprite.GetComponent<Image>();
        img.sprite = sprite;
        img.SetNativeSize();
        // Named after choosName even when the item comes from the second list.
        moveSprite.name = choosName;
        moveSprite.triggerType = UGUIDrag.TriggerType.Point;
        moveSprite.releaseAutoBack = true;
        moveSprite.backEffect = UGUIDrag.DragBackEffect.Destroy;
        CollisionTriggerTool tool = moveSprite.GetComponent<CollisionTriggerTool>();
        tool.layerPath = "Canvas/collisionLayer";
        tool.sendHoverEvtOnce = true;
        tool.onHoverCollisionsEvt.AddListener(() => {
            // The collider is read before destroyMoveSprite removes the object that carries this
            // tool, and the hook then gets that collider.
            Collider2D collider = tool.currentCollider;
            destroyMoveSprite();
            onSpriteEnterRect(collider);
        });
        StartCoroutine(startDrag(data));
    }

    public void destroyMoveSprite() {
        // Destroy takes effect at the end of the frame, but the field is cleared at once so later
        // drag callbacks skip the image.
        if (moveSprite) {
            Destroy(moveSprite.gameObject);
            moveSprite = null;
        }
    }

    protected virtual void onSpriteEnterRect(Collider2D collider) {

    }

    /// <summary>
    /// Waits one frame so the new instance is set up before it receives the begin-drag event,
    /// unless the drag has already ended and the image is gone.
    /// </summary>
    IEnumerator startDrag(PointerEventData data) {
        yield return new WaitForEndOfFrame();
        if (moveSprite) {
            moveSprite.OnBeginDrag(data);
        }
    }


    protected virtual void onLoadComplete(Notification notifi) {
        // Shows the first list only when the scene has one, then unregisters so this runs once.
        if (scrollView1) {
            showFirstScrollView();
        }
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent(AppConfigs.LoadedComplate, onLoadComplete);
    }


    protected void playButtonSound() {
        AudioManager.Instance.PlaySoundEffect(string.Empty);
    }

    protected void changeItem(string name,int num) {
        scrollView2.clearData();
        int levelNum = AppConfigs.levelNum;
        if (scrollView2) {
            Transform content = scrollView2.transform.Find("Viewport/Content").transform;
            if (content) {
                for (int i = 0; i < num; i++) {
                    Image img = Resources.Load<Image>("prefeb/normalImage");
                    img = Instantiate<Image>(img);
                    img.transform.SetParent(content);
                    img.transform.localScale = Vector3.one;
                    // Example: levelNum 3, name hat and num 2 load
                    // levels/level3/level3_banner2.xml and take sprites hat_1 and hat_2, while the
                    // items are named choosName_1 and choosName_2. Without the asset, an item
                    // keeps the prefab's sprite.
                    string path = "levels/level" + levelNum + "/level" + levelNum + "_banner2.xml";
                    ResManager.Asset asset = ResManager.Instance.GetAsset(path, ResManager.AssetPath.StreamingAssets);
                    if (asset != null) {
                        img.sprite = asset.sprites[name + "_" + (i + 1)];
                    }
                    img.name = choosName + "_" + (i + 1);
                    img.SetNativeSize();
                }
                scrollView2.refreshData();
            }
        }
    }

    protected void changeScrollView() {
        // isFirstShow is true while the first list is in view. Each call moves one list in and the
        // other out, then flips the flag.
        if (isFirstShow) {
            hideFirstScrollView();
            showSecondScrollView();
        } else {
            showFirstScrollView();
            hideSecondScrollView();
        }
        isFirstShow = !isFirstShow;
    }

    protected void showFirstScrollView() {
        // Showing adds the lock manager's listener and tweens over 0.5 s with an elastic
        // overshoot; hiding removes the listener and uses the default ease.
        ScrollViewLockManager lockManager = scrollView1.GetComponent<ScrollViewLockManager>();
        if (lockManager != null) {
            lockManager.addListener();
        }
        scrollView1.transform.DOMove(
        oldPosition + new Vector3(scrollOffset, 0, 0), 0.5f).SetEase(Ease.OutElastic);
    }

    protected void showSecondScrollView() {
        ScrollViewLockManager lockManager = scrollView2.GetComponent<ScrollViewLockManager>();
        if (lockManager != null) {
            lockManager.addListener();
        }
        scrollView2.transform.DOMove(
       oldPosition + new Vector3(scrollOffset, 0, 0), 0.5f).SetEase(Ease.OutElastic);
    }

    protected void hideFirstScrollView() {
        ScrollViewLockManager lockManager = scrollView1.GetComponent<ScrollViewLockManager>();
        if (lockManager != null) {
            lockManager.removeListener();
        }
        scrollView1.transform.DOMove(
        oldPosition + new Vector3(-scrollOffset, 0, 0), 0.5f);
    }

    protected void hideSecondScrollView() {
        ScrollViewLockManager lockManager = scrollView2.GetComponent<ScrollViewLockManager>();
        if (lockManager != null) {
            lockManager.removeListener();
        }
        scrollView2.transform.DOMove(
       oldPosition + new Vector3(-scrollOffset, 0, 0), 0.5f);
    }

    /// <summary>
    /// Both particle helpers load a prefab by Resources path, set its position in the parent's
    /// local space and start it, returning the instance so the caller can stop or destroy it.
    /// </summary>
    protected Particle2DUGUI showUGUIParticle(string path, Transform parent, Vector3 postion) {
        Particle2DUGUI sp = Resources.Load<Particle2DUGUI>(path);
        sp = Instantiate<Particle2DUGUI>(sp);
        sp.transform.SetParent(parent);
        sp.transform.localScale = Vector3.one;
        sp.rectTransform.localPosition = postion;
        sp.Play();
        return sp;
    }

    protected ParticleSystem showUnityParticle(string path, Transform parent, Vector3 postion) {
        ParticleSystem ps = Resources.Load<ParticleSystem>(path);
        ps = Instantiate<ParticleSystem>(ps);
        ps.transform.SetParent(parent);
        ps.transform.localScale = Vector3.one;
        ps.transform.localPosition = postion;
        ps.Play();
        return ps;
    }
}
