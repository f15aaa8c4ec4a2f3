/*
 * Adds per-level behaviour to two list clicks. Choosing a category in the first list shows Next
 * and fills the second list with 8 items, or 4 for hair. Choosing an item plays a particle effect
 * at a fixed canvas position for that category; for swimsuit, it plays dressParticle offset from
 * the girl's position.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.EventSystems;

public class Level5Controller : LevelController {


    public SkeletonAnimation girl;
    private string hair = "hair";
    private string eyeline = "eyeliner";
    private string eyelash = "eyelash";
    private string eyeshadow = "eyeshadow";
    private string blush = "blush";
    private string lip = "lip";
    private string shoes = "shoes";
    private string swimsuit = "swimsuit";

    protected override void onFirstScrollViewClicked(int which, Vector3 nowPoint)
    {
        base.onFirstScrollViewClicked(which, nowPoint);
        setNextVisibled(true);
        // which indexes scrollView1's items, and that item's name selects the count, e.g. hair
        // gives 4.
        int count = 8;
        if (scrollView1.getItems()[which].name == hair)
        {

           count = 4;
        }

        changeItem(scrollView1.getItems()[which].name, count);
    }

    protected override void onSecondScrollViewClicked(int index, Vector3 nowPoint)
    {
        base.onSecondScrollViewClicked(index, nowPoint);

        if (choosName == swimsuit)
        {
            // The swimsuit effect is placed 100 right and 200 up from the girl.
            showUGUIParticle("prefeb/dressParticle", canvas, girl.transform.position + new Vector3(100, 200, 0));
        }
        else if (choosName == hair)
        {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 330, 0));
        }
        else if (choosName == eyeline)
        {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 260, 0));
        }
        else if (choosName == eyelash)
        {
            // The eyelash, eyeshadow, blush and lip effects share the height 280; eyeliner uses
            // 260.
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 280, 0));
        }
        else if (choosName == eyeshadow)
        {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 280, 0));
        }
        else if (choosName == blush)
        {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 280, 0));
        }
        else if (choosName == lip)
        {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(88, 280, 0));
        }
        else if (choosName == shoes)
        {
            showUGUIParticle("prefeb/smallParticle", canvas, new Vector3(100, -220, 0));
        }
    }
}
