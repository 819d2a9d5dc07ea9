using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
	[SerializeField]
	float _destroyTime;
	// Use this for initialization
	void Start()
	{
		// Removes this object _destroyTime seconds after it starts.
		Destroy(this.gameObject, _destroyTime);
	}
}
