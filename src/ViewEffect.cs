/*
 * A UIEffect that slides its target in from above with an overshoot ease, fading an optional mask
 * to half opacity while showing and back to clear on hiding.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class ViewEffect :UIEffect
{
    public Image mask;
    /// <summary>
    /// Awake runs before Start, so these defaults are in place before Start.
    /// </summary>
    private void Awake()
    {
        autoShow=false;
        appearDirection = AppearDirection.Up;
		targetType = TargetType.CURRENT;
		appearOffset = 9;
		tweenTime = 0.8f;
    }
    protected override void Start()
    {
        base.Start();
        if (mask != null)
        {
            Color color = mask.color;
            color.a = 0;
            mask.color = color;
        }
    }
    public override void show()
    {
        if (mask != null)
        {
              mask.DOFade(0.5f,0.25f);
        }
        effectTarget.DOLocalMove(targetPos,tweenTime).SetEase(Ease.OutBack).OnComplete(()=> {
                showEnd();
        });
    }
     /// <summary>
    /// 界面消失
    /// </summary>
    override public void disAppear()
    {
        base.disAppear();
        if (mask != null)
        {
            mask.DOFade(0.0f, 0.25f);
        }
        // Called at once, without waiting for the 0.25 second fade.
        disAppearEnd();
    }
}
