/*
 * Runs the potion-mixing step. Three draggable cups are poured one at a time, each with its own
 * pour animation. After the last pour, a looping stir runs for about three seconds, then a
 * pour-out animation plays and the level-2 ending loads. cupList tracks the cups not yet poured,
 * and indexCup ties the Spine completion callback to the cup just poured. Drags are disabled
 * during each pour and re-enabled after it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;

public class Level2Controller : LevelController
{
    public Transform[] cups;
    public Transform jar;
    private Collider2D curCollider;

    public SkeletonAnimation[] waters;
    public SkeletonAnimation stir;
    public SkeletonAnimation putOut;

    private int indexCup;

    private TrackEntry stirTrack;


    /// <summary>
    /// Starts at 1 and rises with each pour, so the water animations get sorting orders 1, 2 and 3
    /// in pour order and each later pour draws over the earlier ones.
    /// </summary>
    private int orderIndex = 1;

    private List<Transform> cupList = new List<Transform>();

    protected override void Start() {
        base.Start();

        setNextVisibled(false);

        foreach (Transform c in cups) {
            cupList.Add(c);
            c.GetComponent<UGUIDrag>().OnBeginDragAction += preDrag;
        }
        cameraBtn.gameObject.SetActive(false);
    }

    private void preDrag(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData) {
        // Moving the dragged cup to sibling index 8 draws it after the siblings at lower indices.
        drag.transform.SetSiblingIndex(8);
    }

    private void setAllEnable(bool isEnabled) {
        foreach (Transform c in cupList) {
            c.GetComponent<UGUIDrag>().enabled = isEnabled;
        }
    }

    private void pourIn(int i) {
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level2/" + (i + 1));
        StartCoroutine(playPour1Sound());
        // Count is 3 only before the first pour removes a cup, so the jar is hidden once, at the
        // first pour.
        if (cupList.Count == 3) {
            jar.gameObject.SetActive(false);
        }
        
        cupList.Remove(cups[i]);
        setAllEnable(false);
        indexCup = i;
        waters[i].gameObject.SetActive(true);
        waters[i].GetComponent<MeshRenderer>().sortingOrder = orderIndex++;
        // The overlapped collider is read before the cup is destroyed, because the cup's trigger
        // component is destroyed with it.
        curCollider = cups[i].GetComponent<CollisionTriggerTool>().currentCollider;
        removeCollider(curCollider);
        Destroy(cups[i].gameObject);

        Slot s = waters[i].skeleton.FindSlot("1/1");
        if (s != null) {
            s.a = 1;
        }
        Slot w = waters[i].skeleton.FindSlot("1/water1");
        if (w != null) {
            w.a = 1;
        }
        waters[i].AnimationState.SetAnimation(0, "药水倒入", false).Complete += cupDone;
    }

    void cupDone(TrackEntry trackEntry) {
        Slot s = waters[indexCup].skeleton.FindSlot("1/1");
        if (s != null) {
            s.a = 0;
        }
        // An empty list means all three cups are poured, so the water animations are hidden and
        // stirring begins. Otherwise the remaining cups become draggable again.
        if (cupList.Count == 0) {
            foreach (SkeletonAnimation sa in waters) {
                sa.gameObject.SetActive(false);
            }
            showUGUIParticle("prefeb/dressParticle", canvas, new Vector3(0, 0, 0));
            stir.gameObject.SetActive(true);
            stirTrack = stir.AnimationState.SetAnimation(0, "jiaoban", true);
            AudioManager.Instance.PlaySoundEffect("sounds/levels/level2/stir");
            AudioManager.Instance.PlaySoundEffect("sounds/levels/level2/mix");

            StartCoroutine(stirEnd());
        } else {
            setAllEnable(true);
        }
    }

    IEnumerator stirEnd() {
        yield return new WaitForSeconds(3);
        // Turning off Loop lets the current stir cycle finish. Complete then fires at the end of
        // that cycle, and the spoon hides and the stir moves off.
        stirTrack.Loop = false;
        stirTrack.Complete += (trackEntry) => {
            stir.skeleton.FindSlot("spoon").a = 0f;
            stir.transform.DOBlendableLocalMoveBy(new Vector2(-1, 0), 0.5f).OnComplete(()=> {
                StartCoroutine(playPour2Sound());
                putOut.gameObject.SetActive(true);

                stir.gameObject.SetActive(false);
                putOut.AnimationState.SetAnimation(0, "jiaoban", false).Complete += putWaterOut;
            }) ;
        };
    }

    IEnumerator playPour2Sound() {
        yield return new WaitForSeconds(1.1f);
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level2/pour2");
    }


    IEnumerator playPour1Sound() {
        yield return new WaitForSeconds(0.3f);
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level2/pour1");
    }

    void putWaterOut(TrackEntry trackEntry) {
        putOut.skeleton.FindSlot("spoon").a = 0;

        // Increments the level counter before calling judgeMapLock, so that check sees the new
        // count.
        AppConfigs.levelCount++;
        AppConfigs.judgeMapLock();

        SceneManager.LoadSceneAsync(MyScenesConfigs.Level2EndingScene);
    }

    public void onFirstCupIn() {
        pourIn(0);
    }

    public void onSecondCupIn() {
        pourIn(1);
    }
    public void onThirdCupIn() {
        pourIn(2);
    }
}
