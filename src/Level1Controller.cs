/*
 * Adds level-1 behaviour to the shared dress-up controller. Picking a category shows the next
 * button and opens that category's item list. Picking an item plays a sparkle at a spot that
 * depends on the category.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Spine.Unity;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Level1Controller : LevelController
{
    public SkeletonAnimation girl;

    /// <summary>
    /// These strings are compared with choosName, so they must match the category names exactly,
    /// for example earrings rather than earring.
    /// </summary>
    string hair = "hair";
    string dress = "dress";
    string earring = "earrings";
    string eyelash = "eyelash";
    string eyeshadow = "eyeshadow";
    string headwear = "headwear";
    string lip = "lip";
    string necklace = "necklace";
    string top = "top";
    
	protected override void Start () {
        base.Start();
    }

   

    protected override void onFirstScrollViewClicked(int which, Vector3 nowPoint) {
        base.onFirstScrollViewClicked(which, nowPoint);

        setNextVisibled(true);
        // Every category lists 8 items except hair, which lists 4.
        int count = 8;
        if (choosName == hair) {
            count = 4;
        }
        changeItem(choosName, count);
    }

    protected override void onSecondScrollViewClicked(int index, Vector3 nowPoint) {
        base.onSecondScrollViewClicked(index, nowPoint);
        if (choosName == top || choosName == dress) {
            // Clothing gets the larger particle, placed 100 right and 200 up from the girl. The
            // smaller parts use fixed canvas points at x 88 that differ only in y, from 220 for
            // necklace up to 380 for headwear.
            showUGUIParticle("prefeb/dressParticle", canvas, girl.transform.position + new Vector3(100, 200, 0));
        } else if (choosName == hair) {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 350, 0));
        } else if (choosName == earring) {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 280, 0));
        } else if (choosName == eyelash) {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 300, 0));
        } else if (choosName == eyeshadow) {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 300, 0));
        } else if (choosName == headwear) {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 380, 0));
        } else if (choosName == lip) {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 300, 0));
        } else if (choosName == necklace) {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 220, 0));
        }
    }
}
