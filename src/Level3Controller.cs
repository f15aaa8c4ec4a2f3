/*
 * Provides the level-3 version of the dress-up controller. A category click shows the next button
 * and opens its items, and an item click plays a sparkle placed by category.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Spine.Unity;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Level3Controller : LevelController
{
    public SkeletonAnimation girl;
   
    string hair = "hair";
    string dress = "dress";
    string top = "top";
    string bottom = "bottom";
    string shoes = "shoes";
    
    protected override void onFirstScrollViewClicked(int which, Vector3 nowPoint) {
        base.onFirstScrollViewClicked(which, nowPoint);

        setNextVisibled(true);
        int count = 8;
        // The category is read from the name of the clicked scroll-view item. Hair has 4 items and
        // every other category has 8.
        if (scrollView1.getItems()[which].name == hair) {
            count = 4;
        }
        changeItem(scrollView1.getItems()[which].name, count);
    }

    protected override void onSecondScrollViewClicked(int index, Vector3 nowPoint) {
        base.onSecondScrollViewClicked(index, nowPoint);
        if (choosName == top || choosName == dress || choosName == bottom) {
            showUGUIParticle("prefeb/dressParticle", canvas, girl.transform.position + new Vector3(100, 200, 0));
        } else if (choosName == hair) {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 350, 0));
        } else if (choosName == shoes) {
            // Shoes use a point 300 below the canvas origin, while hair uses a point 350 above it.
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(100, -300, 0));
        }
    }

    protected override void onLoadComplete(Notification notifi) {
        base.onLoadComplete(notifi);
        // Spacing is set after the base load handling, giving 20 units between items in the first
        // scroll view.
        scrollView1.sContent.GetComponent<VerticalLayoutGroup>().spacing = 20;
    }
}
