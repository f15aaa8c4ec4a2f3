/*
 * Moves a transform in from an offset start point to a screen-anchored target with DOTween, and
 * moves it out again. Start computes the target from targetType plus targetOffset and derives the
 * appear point from appearDirection. It then places the transform at the appear point and, with
 * autoShow, calls delayShow. Both points are kept so show and disAppear can reuse them. show
 * raises showEnd when its tween finishes; disAppear can hide and destroy the parent object
 * afterwards.
 */
using UnityEngine;
using DG.Tweening;
public class UIEffect : Effect {


    public enum AppearDirection { None, Left, Right, Center, Up };
    public enum DisAppearType
    {
        None,
        AppearPoint,
        OppositeAppearPoint,
    }
    public enum TargetType
    {
        None,
        CURRENT,
        CENTER,
        TOP,//上中
        BOTTOM,
        LEFT,
        RIGHT,
        TOP_LEFT,
        TOP_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_RIGHT,
    }

    public AppearDirection appearDirection;
    public Ease easeDisappear;
    public TargetType targetType;
    public DisAppearType disAppearType = DisAppearType.AppearPoint;
    public Vector2 targetOffset = Vector2.zero;
    public float appearOffset = 1f;
    public Ease easeShow = Ease.InBack;
    public float tweenTime = 0.5f;
    public float tweenTimeDisappear = 0.5f;
    public bool disAppearAffterEffect = true;
    public bool showMoveBackEffect = false;

    /// <summary>
    /// Filled once in Start; later changes to targetType or the offsets do not move it.
    /// </summary>
    private Vector3 m_targetPos;
    protected Vector3 targetPos
    {
        get
        {
            return m_targetPos;
        }
    }
    private Vector3 m_appearPos;
    protected Vector3 appearPos
    {
        get
        {
            return m_appearPos;
        }
    }

    protected override void Start()
    {
        // Without an explicit target, the effect moves its own transform.
        if (effectTarget == null)
        {
            effectTarget = this.transform;
        }
        m_targetPos = getTargetPosition();
        m_appearPos = getAppearPosition(m_targetPos);

        // The object waits at the appear point until show runs, so with autoShow off a caller must
        // call show or delayShow.
        effectTarget.position = m_appearPos;

        if (autoShow)
        {
            delayShow(delay);
        }
    }

    private Vector3 getAppearPosition(Vector3 targetPos)
    {
        Vector3 appearPos = targetPos;
        // Example with target (2, 1) and appearOffset 1: Left gives (1, 1), Right (3, 1), Up (2,
        // 2). Center moves to world x 0, y 0 and keeps z. None keeps the target, so show has no
        // distance to travel.
        switch (appearDirection)
        {
            case AppearDirection.Left:
                appearPos.x = targetPos.x - appearOffset;
                break;
            case AppearDirection.Right:
                appearPos.x = targetPos.x + appearOffset;
                break;
            case AppearDirection.Center:
                appearPos.x = 0;
                appearPos.y = 0;
                break;
            case AppearDirection.Up:
                appearPos.y = targetPos.y + appearOffset;
                break;
        }
        return appearPos;
    }

    private Vector3 getTargetPosition()
    {
        // None and CURRENT both keep the current position; every other case takes an anchor from
        // Native2dScreenUtil.
        Vector3 target = effectTarget.position;
        switch (targetType)
        {
            case TargetType.CURRENT:
                target = effectTarget.position;
                break;
            case TargetType.CENTER:
                target = Native2dScreenUtil.GetScreenCenter();
                break;
            case TargetType.TOP:
                target = Native2dScreenUtil.GetScreenTopCenter();
                break;
            case TargetType.BOTTOM:
                target = Native2dScreenUtil.GetScreenBottomCenter();
                break;
            case TargetType.LEFT:
                target = Native2dScreenUtil.GetScreenMiddleLeft();
                break;
            case TargetType.RIGHT:
                target = Native2dScreenUtil.GetScreenMiddleRight();
                break;
            case TargetType.TOP_LEFT:
                target = Native2dScreenUtil.GetScreenTopLeft();
                break;
            case TargetType.TOP_RIGHT:
                target = Native2dScreenUtil.GetScreenTopRight();
                break;
            case TargetType.BOTTOM_LEFT:
                target = Native2dScreenUtil.GetScreenBottomLeft();
                break;
            case TargetType.BOTTOM_RIGHT:
                target = Native2dScreenUtil.GetScreenBottomRight();
                break;
            default:

                break;
        }

        // Fixed at 1, so targetOffset is added unscaled.
        float scaleRatio = 1f;

        target.x += targetOffset.x * scaleRatio;
        target.y += targetOffset.y * scaleRatio;
        // z is copied from the transform, so screen anchors never change its depth.
        target.z = effectTarget.position.z;

        return target;
    }

    public override void show()
    {
        if (showMoveBackEffect)
        {
            // Overshoots by 10% of the travel: appear (1, 1) to target (2, 1) gives dis (1, 0) and
            // a bounce point (2.1, 1). The whole sequence lasts tweenTime + 0.3 s, and only the
            // first move uses easeShow.
            Vector3 moveBackPoint = m_targetPos;
            Vector3 dis = m_targetPos - m_appearPos;
            moveBackPoint = m_targetPos + new Vector3(dis.x * 0.1f, dis.y * 0.1f, 0);
            Sequence s = DOTween.Sequence();
            s.Append(effectTarget.DOMove(m_targetPos, tweenTime).SetEase(easeShow));
            s.Append(effectTarget.DOMove(moveBackPoint, 0.2f));
            s.Append(effectTarget.DOMove(m_targetPos, 0.1f));
            s.Play().OnComplete(() => { 
                showEnd(); 
            });
        }
        else {
            effectTarget.DOMove(m_targetPos, tweenTime).SetEase(easeShow).OnComplete(() =>
            {
                showEnd();
            });
        }
    }

    public override void disAppear()
    {
        // With disAppearAffterEffect on, the completion destroys effectTarget's parent, so the
        // target must have a parent.
        Vector3 disAppearPos = getDisAppearPosition(m_appearPos, m_targetPos);
        effectTarget.DOMove(disAppearPos, tweenTimeDisappear).SetEase(easeDisappear).OnComplete(() =>
        {
            if (disAppearAffterEffect)
            {
                effectTarget.gameObject.SetActive(false);
                Destroy(effectTarget.parent.gameObject);
            }
        });
    }

    private Vector3 getDisAppearPosition(Vector3 appearPos, Vector3 targetPos)
    {
        Vector3 disAppearPos = effectTarget.position;
        // With the example above, AppearPoint returns to (1, 1) and OppositeAppearPoint mirrors
        // the appear point through the target to (3, 1). None stays in place.
        switch (disAppearType)
        {
            case DisAppearType.AppearPoint:
                disAppearPos = appearPos;
                break;
            case DisAppearType.OppositeAppearPoint:
                Vector3 dis = targetPos - appearPos;
                disAppearPos = targetPos + dis;
                break;
        }
        return disAppearPos;
    }
}
