/*
 * Shared base for the tween components. It holds the inspector settings that subclasses such as
 * MoveTween read when they play: delay, duration, open and close easing, time-scale handling, a
 * saved start position and a destination offset. It also declares Open, Open(to) and Close.
 */
using UnityEngine;

/// <summary>
/// Abstract file, which will contain common things need to do for tweens generated.
/// </summary>
public abstract class ABasicTween : MonoBehaviour
{
    public bool isLocal;
    [SerializeField]
    protected float delay;
    [SerializeField]
    protected bool ignoreTimeScale;
    [SerializeField]
    protected Vector3 saveBuffer = Vector3.zero;
	public bool useInternalDestination = true;
	[SerializeField]
    protected Vector3 destiantion = Vector3.zero;
    [SerializeField]
    protected float time = 1;
    [SerializeField]
    protected LeanTweenType openTweenType = LeanTweenType.easeOutBack;
    [SerializeField]
    protected LeanTweenType closeTweenType = LeanTweenType.easeOutBack;
    [SerializeField]
    protected bool isSaveBuffer = true;

    public abstract void Close();

    public abstract void Open(Vector3 to);

    public abstract void Open();

}
