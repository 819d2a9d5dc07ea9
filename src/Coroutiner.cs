using UnityEngine;
using System.Collections;

/// <summary>
/// Create Custom Coroutine as we want
/// </summary>
public class Coroutiner
{
    /// <summary>
    /// Creates custom coroutine for you as you Wish
    /// </summary>
    public static Coroutine StartCoroutine(IEnumerator iterationResult)
    {
        // Each call makes a new GameObject that survives scene loads and is destroyed when its
        // coroutine ends.
        GameObject go = new GameObject("Coroutiner");
        CoroutinerInstance instance = go.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
        return instance.ProcessWork(iterationResult);
    }
}
/// <summary>
/// Custom Coroutiner Class
/// </summary>
public class CoroutinerInstance : MonoBehaviour
{
    /// <summary>
    /// Doesnt destory on game flow changes
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// Using for inherit the coroutines
    /// </summary>
    /// <param name="iterationResult">ienu for count the iteration loops</param>
    public Coroutine ProcessWork(IEnumerator iterationResult)
    {
        return StartCoroutine(DestroyWhenComplete(iterationResult));
    }
    /// <summary>
    /// Finally just destoryes a coroutine after iteration.
    /// </summary>
    /// <param name="iterationResult">ienmu to catch iteration loops</param>
    public IEnumerator DestroyWhenComplete(IEnumerator iterationResult)
    {
        // The object is destroyed only after the wrapped coroutine finishes; one that never
        // finishes keeps its object alive.
        yield return StartCoroutine(iterationResult);
        Destroy(gameObject);
    }
}
