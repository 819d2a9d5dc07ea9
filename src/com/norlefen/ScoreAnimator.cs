/*
 * Records the label's starting anchored position so the pool release in ScoreManager can put the
 * label back there.
 */
using UnityEngine;
using UnityEngine.UI;
using JFramework;

namespace com.norlefen
{
public class ScoreAnimator : MonoBehaviour
{
	private ObjectPool<ScoreManager> pooler;
	public Vector3 initialPosition = Vector3.zero;

	private void Start(){
		initialPosition = GetComponent<RectTransform>().anchoredPosition3D;
	}
	private void GetNextPoolObject(){
		ScoreManager.Instance.GetNextObjectFromPool(this);
	}
}
}
