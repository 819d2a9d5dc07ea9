/*
 * Plays the cached tweens of this object, or of it and its children, when it is shown, and
 * reverses them when it is hidden, then deactivates the object. Awake builds the tween list, and
 * EnablePopUp builds it again if it is still null. Opening comes from OnEnable, EnablePopUp or the
 * open flag; closing comes from DisablePopUp or the close flag. openCount ties the two together:
 * each open raises it, and a pending deactivation runs only if no open happened since its close.
 */
using UnityEngine;

public class UITweenAnimateController : MonoBehaviour
{
    private ABasicTween[] aBasicTweens;
    /// <summary>
    /// Trigger flags that Update reads and resets on the next frame.
    /// </summary>
    public bool close;
    public bool open;

    [SerializeField]
    private bool isAnimateChildItems;
    [SerializeField]
    private bool isCallOnEnable = true;
    private int openCount;
    // Update is called once per frame
    void Update()
    {
        if (close)
        {
            // Cleared before the call, so each setting of the flag runs the action once.
            close = false;
            DisablePopUp();
        }
        if (open)
        {
            open = false;
            EnablePopUp();
        }
    }

    private void Awake()
    {
        if (isAnimateChildItems)
        {
            // GetComponentsInChildren includes this object and, by default, only active children.
            aBasicTweens = this.GetComponentsInChildren<ABasicTween>();
        }
        else
        {
            aBasicTweens = this.GetComponents<ABasicTween>();
        }
    }


    private void OnEnable()
    {
        // Awake runs before OnEnable on the same component, so the list is ready on the first
        // enable.
        if (isCallOnEnable)
            EnablePopUp();
    }

    public void EnablePopUp()
    {
        // Raised even when there is nothing to open, so a pending deactivation is still cancelled.
        openCount++;
        if (aBasicTweens == null)
        {
            Debug.Log("aBasicTweens Null" + gameObject.name);
            if (isAnimateChildItems)
            {
                aBasicTweens = this.GetComponentsInChildren<ABasicTween>();
            }
            else
            {
                aBasicTweens = this.GetComponents<ABasicTween>();
            }
        }

        if (aBasicTweens != null)
        {
            Open(aBasicTweens);
        }
    }

    private void Open(ABasicTween[] basicTweens)
    {
        foreach (ABasicTween basicTween in basicTweens)
        {
            // The checks look at the tween's GameObject, not at the tween itself. GetComponent
            // finds the first MoveTween, RotateTween and ScaleTween there, so each array entry
            // from an object opens every one of those tweens on it.
            if (basicTween.GetComponent<MoveTween>() != null)
            {
                basicTween.GetComponent<MoveTween>().Open();
            }
            if (basicTween.GetComponent<RotateTween>() != null)
            {
                basicTween.GetComponent<RotateTween>().Open();
            }
            if (basicTween.GetComponent<ScaleTween>() != null)
            {
                basicTween.GetComponent<ScaleTween>().Open();
            }
        }


    }

    public void DisablePopUp()
    {
        // Closing leaves openCount alone; with a null list nothing closes and the object stays
        // active.
        if (aBasicTweens != null)
        {
            Close(aBasicTweens);
        }



    }

    private void Close(ABasicTween[] basicTweens)
    {
        foreach (ABasicTween basicTween in basicTweens)
        {
            if (basicTween.GetComponent<MoveTween>() != null)
            {
                basicTween.GetComponent<MoveTween>().Close();
            }

            if (basicTween.GetComponent<RotateTween>() != null)
            {
                basicTween.GetComponent<RotateTween>().Close();
            }
            if (basicTween.GetComponent<ScaleTween>() != null)
            {
                basicTween.GetComponent<ScaleTween>().Close();
            }
        }


        // The object is deactivated a fixed 0.75 s after the close tweens start, whatever each
        // tween's own time and delay, unless it was opened again in between. Reactivating it then
        // fires OnEnable, which can reopen it.
        int count = openCount;
        LeanTween.delayedCall(0.75f, go => { if (count == openCount) DisablePopUp(this.gameObject); });
    }

    private void DisablePopUp(GameObject gobj)
    {
        gobj.SetActive(false);
    }
}
