/*
 * Moves its object with LeanTween between the position saved in Awake and that position plus the
 * destiantion offset. Open plays toward saveBuffer + destiantion with the open easing. Close plays
 * with the close easing and, for a RectTransform, heads back to saveBuffer. Open(to) moves to a
 * given point unless useInternalDestination is set. Each call copies delay, easing, local mode and
 * time-scale handling onto the new tween.
 */
using UnityEngine;

public class MoveTween : ABasicTween
{
    protected Vector3 target = Vector3.zero;

    //START BASIC REGION METHODS

    void Awake()
    {
        // Awake must run before the first Open, since saveBuffer is the base of every move. A
        // RectTransform stores its local position only when isSaveBuffer is set and returns early,
        // so isLocal is not consulted for it. Other objects store their local or world position
        // according to isLocal.
        if (GetComponent<RectTransform>())
        {
            if (isSaveBuffer)
            {
                saveBuffer = GetComponent<RectTransform>().localPosition;
            }
            return;            
        }

        if (isLocal)
        {
            saveBuffer = this.transform.localPosition;
        }
        if (!isLocal)
        {
            saveBuffer = this.transform.position;
        }
    }

    public bool hasRectTransform
    {
        get
        {
            return GetComponent<RectTransform>() != null;
        }
    }

    public RectTransform rectTransform
    {
        get
        {
            return GetComponent<RectTransform>();
        }
    }

    public override void Close()
    {
        LTDescr action = null;
        target = saveBuffer - destiantion;

        if (GetComponent<RectTransform>())
        {
            action = LeanTween.move(GetComponent<RectTransform>(), saveBuffer, time);
        }
        else
        {
            action = LeanTween.move(this.gameObject, target, time);
        }

        action.delay = delay;
        action.setEase(closeTweenType);
        if (isLocal)
        {
            action.setMoveLocal();
        }
        action.setIgnoreTimeScale(ignoreTimeScale);
    }

    public override void Open()
    {
        LTDescr action = null;
        
        // Example: saveBuffer (0, -400, 0) plus destiantion (0, 400, 0) moves the object to (0, 0,
        // 0).
        target = saveBuffer + destiantion;

        if (GetComponent<RectTransform>())
        {
            action = LeanTween.move(GetComponent<RectTransform>(), target, time);
        }
        else
        {
            action = LeanTween.move(this.gameObject, target, time);
        }

        action.delay = delay;
        action.setEase(openTweenType);
        if (isLocal)
        {
            action.setMoveLocal();
        }
        action.setIgnoreTimeScale(ignoreTimeScale);
    }

    public override void Open(Vector3 to)
    {
        // With useInternalDestination true the argument is ignored and the saved offset is used
        // instead.
        if (useInternalDestination)
        {
            Open();
            return;
        }

        LTDescr action = null;

        if (GetComponent<RectTransform>())
        {
            action = LeanTween.move(GetComponent<RectTransform>(), to, time);
        }
        else
        {
            action = LeanTween.move(gameObject, to, time);
        }

        action.delay = delay;
        action.setEase(openTweenType);
        if (isLocal)
        {
            action.setMoveLocal();
        }
        action.setIgnoreTimeScale(ignoreTimeScale);
    }
    //END
}
