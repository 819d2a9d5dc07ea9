/*
 * On Open, LeanTween rotates a UI element or a plain object to a target angle; on Close it turns
 * the object back to the angles recorded in Awake. Each tween uses the RectTransform overload when
 * that component exists and the GameObject one otherwise. It then applies the delay, the open or
 * close ease, local rotation when isLocal is set, and the time-scale setting.
 */
using UnityEngine;

public class RotateTween : ABasicTween
    {
        /// <summary>
        /// Turns back to the angles recorded in Awake, taking the same time and delay as Open, with
        /// the close ease.
        /// </summary>
        public override void Close()
        {
            LTDescr l = null;
            if (this.GetComponent<RectTransform>())
            {
                l = LeanTween.rotate(this.GetComponent<RectTransform>(), saveBuffer, time);
            }
            else
            {
                l = LeanTween.rotate(this.gameObject, saveBuffer, time);
            }
            // The delay goes straight onto the returned descriptor, and LeanTween waits that long
            // before the rotation starts.
            l.delay = delay;
            l.setEase(closeTweenType);
            if (isLocal) l.setRotateLocal();
            l.setIgnoreTimeScale(ignoreTimeScale);

        }


        public override void Open()
        {
            LTDescr l = null;

            if (this.GetComponent<RectTransform>())
            {
                // destiantion is the fixed open target; Open(Vector3) uses its argument instead
                // unless useInternalDestination is set.
                l = LeanTween.rotate(this.GetComponent<RectTransform>(), destiantion, time);
                
            }
            else
            {
                l = LeanTween.rotate(this.gameObject, destiantion, time);
                
            }
            l.delay = delay;
            l.setEase(openTweenType);
            if (isLocal) l.setRotateLocal();
            l.setIgnoreTimeScale(ignoreTimeScale);
        }



        public override void Open(Vector3 to)
        {
            // With useInternalDestination set, the argument is ignored and the fixed destiantion
            // is used, exactly as in Open().
            if (useInternalDestination)
            {
                Open();
                return;
            }
            LTDescr l = null;
            if (this.GetComponent<RectTransform>())
            {
                l = LeanTween.rotate(this.GetComponent<RectTransform>(), to, time);
            }
            else
            {
                l = LeanTween.rotate(this.gameObject, to, time);
            }

            l.delay = delay;
            l.setEase(openTweenType);
            if (isLocal) l.setRotateLocal();
            l.setIgnoreTimeScale(ignoreTimeScale);
        }
        void Awake()
        {
            // A RectTransform is also a Transform, so every branch records the same thing: local
            // Euler angles when isLocal is set, world ones otherwise. Close later rotates back to
            // these.
            if (this.GetComponent<RectTransform>() && isLocal == true)
            {
                saveBuffer = this.GetComponent<RectTransform>().localEulerAngles;

            }
            else if (this.GetComponent<RectTransform>() && isLocal == false)
            {
                saveBuffer = this.GetComponent<RectTransform>().eulerAngles;

            }
            else
            {
                if (isLocal)
                {
                    saveBuffer = this.transform.localEulerAngles;
                }
                if (!isLocal)
                {
                    saveBuffer = this.transform.eulerAngles;
                }
            }
            

        }
    }
