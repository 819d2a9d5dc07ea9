/*
 * On Open, LeanTween scales a UI element or a plain object to a target; on Close it scales it
 * back. Both use the delay, the eases and the time-scale setting. Awake records the starting local
 * scale, which Close restores for objects with a RectTransform.
 */
using UnityEngine;

public class ScaleTween : ABasicTween
    {
    /// <summary>
    /// Close target for objects without a RectTransform. It is zero unless a subclass changes it,
    /// so such objects shrink to nothing on Close.
    /// </summary>
    protected Vector3 target = Vector3.zero;
    /// <summary>
    /// Each read calls GetComponent anew.
    /// </summary>
    public bool hasRectTransform
    {
        get
        {
            return this.GetComponent<RectTransform>() != null;
        }
        
    }

    public RectTransform rectTransform
    {
        get
        {
            return this.GetComponent<RectTransform>();
        }

    }

    public override void Close()
    {
        LTDescr l = null;

        // Example: a panel that starts at localScale (1,1,1) returns to (1,1,1), while a plain
        // cube tweens to target, (0,0,0) by default.
        if (this.GetComponent<RectTransform>())
        {
            l = LeanTween.scale(this.GetComponent<RectTransform>(), saveBuffer, time);
        }
        else
        {
            l = LeanTween.scale(this.gameObject, target, time);
        }
        l.delay = delay;
        l.setEase(closeTweenType);
        // No local or world choice is made here, because LeanTween's scale tween works on
        // localScale.
        l.setIgnoreTimeScale(ignoreTimeScale);
    }

        

        public override void Open()
        {
            LTDescr l = null;
            if (this.GetComponent<RectTransform>())
            {
                l = LeanTween.scale(this.GetComponent<RectTransform>(), destiantion, time);
            }

            else
            {
                l = LeanTween.scale(this.gameObject, destiantion, time);
            }
            l.delay = delay;
            l.setEase(openTweenType);
            l.setIgnoreTimeScale(ignoreTimeScale);
        }
      


        


    public override void Open(Vector3 to)
        {
            // With useInternalDestination set, the argument is ignored and Open() scales to
            // destiantion.
            if (useInternalDestination)
            {
                Open();
                return;
            }
            LTDescr l = null;

            if (this.GetComponent<RectTransform>())
            {
                l = LeanTween.scale(this.GetComponent<RectTransform>(), to, time);
            }

            else
            {
                l = LeanTween.scale(this.gameObject, to, time);
            }
            l.delay = delay;
            l.setEase(openTweenType);
            l.setIgnoreTimeScale(ignoreTimeScale);
        }



void Awake()
        {
            // Every branch reads localScale, so isLocal makes no difference to the recorded value.
            if (this.GetComponent<RectTransform>())
            {
                saveBuffer = this.GetComponent<RectTransform>().localScale;
            }
            else
            {
                if (isLocal)
                {
                    saveBuffer = this.transform.localScale;
                }
                if (!isLocal)
                {
                    saveBuffer = this.transform.localScale;
                }
            }
        }


    }
