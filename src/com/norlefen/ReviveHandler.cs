using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Singleton;
using SA.Analytics.Google;

namespace com.norlefen
{
/// <summary>
/// Shows the revive screen with a five-second countdown, offering a free revive while any are left
/// and a rewarded video otherwise.
/// </summary>
public class ReviveHandler : GenericSingleton<ReviveHandler> {
	/// <summary>
	/// The _revive screen.
	/// </summary>
	[SerializeField]
	private GameObject _reviveScreen;
	/// <summary>
	/// The _skip button.
	/// </summary>
	[SerializeField]
	private Button _skipButton;
	/// <summary>
	/// The _revive timer.
	/// </summary>
	[SerializeField]
	private Image _reviveTimer;
	/// <summary>
	/// The _video button.
	/// </summary>
	[SerializeField]
	private GameObject _videoButton;
	/// <summary>
	/// The free revive button.
	/// </summary>
	[SerializeField]
	private GameObject _freeReviveButton;
	/// <summary>
	/// The start revive timer.
	/// </summary>
	private IEnumerator startReviveTimer;
	/// <summary>
	/// The game manager.
	/// </summary>
	private GameManager gameManager;
	/// <summary>
	/// Gets the game manager.
	/// </summary>
	/// <value>The game manager.</value>
	private GameManager GameManager{
		get{
			if (gameManager == null){
				gameManager = GameManager.Instance;
			}
			return gameManager;
		}
	}
	/// <summary>
	/// The hear beat curve.
	/// </summary>
	[SerializeField]
	private AnimationCurve _hearBeatCurve;
	/// <summary>
	/// The is show reward video called.
	/// </summary>
	bool isShowRewardVideoCalled = false;
	/// <summary>
	/// The is reward recieved.
	/// </summary>
	bool isRewardRecieved = false;
	/// <summary>
	/// The mf time.
	/// </summary>
	[SerializeField]
	float mfTime;
	/// <summary>
	/// The mfvalue.
	/// </summary>
	[SerializeField]
	float mfvalue;
	/// <summary>
	/// The mb animation is finish.
	/// </summary>
	[SerializeField]
	bool mbAnimationIsFinish = false;
	/// <summary>
	/// The pause time.
	/// </summary>
	float pauseTime = 0;
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable(){
		// Removed first, so each disable and enable keeps a single handler until destroy.
		UM_AdManager.OnRewardedAdWatched-= RewardedAdCallBack;
		UM_AdManager.OnRewardedAdClosed-=RewardedAdClosedCallBack;
		UM_AdManager.OnRewardedAdWatched+= RewardedAdCallBack;
		UM_AdManager.OnRewardedAdClosed+=RewardedAdClosedCallBack;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable(){
		_reviveTimer.fillAmount = 0;
	}
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy() {
		UM_AdManager.OnRewardedAdWatched-= RewardedAdCallBack;
		UM_AdManager.OnRewardedAdClosed-=RewardedAdClosedCallBack;
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start(){
		// One coroutine instance is made here and started again on every open; a finished
		// enumerator does not run again.
		startReviveTimer = StartReviveTimer();
	}

	/// <summary>
	/// Opens the revive.
	/// </summary>
	public void OpenRevive(){
		// Opening while the screen is already shown would start the same coroutine twice.
		if(_reviveScreen.activeSelf)
			return;
		
		SetImageObjects();
		_reviveScreen.SetActive(true);
		if(startReviveTimer!=null)
			StartCoroutine(startReviveTimer);
		else
			Debug.LogError("CouroutineisNull");
	}

	/// <summary>
	/// Sets the image objects.
	/// </summary>
	private void SetImageObjects(){
		if(GameManager.playerData.ReviveCount>0){
			_videoButton.SetActive(false);
			_freeReviveButton.SetActive(true);
			// Cancels the previous pulse so repeated opens do not stack tweens on the button.
			if(LeanTween.isTweening(_freeReviveButton))
				LeanTween.cancel(_freeReviveButton);
			LeanTween.scale(_freeReviveButton,Vector3.one,0.5f).setLoopPingPong().setEase(_hearBeatCurve);
		}else{
			_videoButton.SetActive(true);
			_freeReviveButton.SetActive(false);
			if(LeanTween.isTweening(_videoButton))
				LeanTween.cancel(_videoButton);
			LeanTween.scale(_videoButton,Vector3.one,0.5f).setLoopPingPong().setEase(_hearBeatCurve);
		}
	}
	/// <summary>
	/// Revive this instance.
	/// </summary>
	public void Revive(){
		if(GameManager.playerData.ReviveCount>0){
			Manager.Client.SendEventHit("GameOver", "ButtonClick", "FreeRevive", 1, false);
			Reset();
			GameManager.Revive();
			// The free revive is used up only after the game has been revived.
			GameManager.playerData.ReviveCount--;
		}else{
			Manager.Client.SendEventHit("GameOver", "ButtonClick", "WatchVideo", 1, false);
			if(Application.internetReachability==NetworkReachability.NotReachable){
				GameManager.ShowNativePopUp("Error!","Please connect to internet to use this feature","Ok");
				return;
			}
			if(!UM_AdManager.IsRewardedAdLoaded()){
				GameManager.ShowNativePopUp("Error!","No Ads available. Try again later.","Ok");

			}else{
				AdsManager.Instance.ShowRewardedAd();
				// Set so a pause caused by the ad does not count against the countdown.
				isShowRewardVideoCalled = true;
			}
		}
	}

	/// <summary>
	/// Rewardeds the ad call back.
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="id">Identifier.</param>
	void RewardedAdCallBack(string item, int id){
		isRewardRecieved = true;
	}

	/// <summary>
	/// Rewardeds the ad closed call back.
	/// </summary>
	void RewardedAdClosedCallBack(){
		Debug.Log("RewardedAdClosed_Result_"+isRewardRecieved);
		isShowRewardVideoCalled = false;
		// Closing the ad without the watched event counts as a skip and ends the level.
		if(isRewardRecieved){
			Reset();
			GameManager.Revive();
			isRewardRecieved = false;
			AdsManager.Instance.LoadRewardedAd();
		}else{
			Skip();
			AdsManager.Instance.LoadRewardedAd();
		}
	}
	/// <summary>
	/// Skip this instance.
	/// </summary>
	public void Skip(){
		Manager.Client.SendEventHit("GameOver", "ButtonClick", "Skip", 1, false);
		Reset();
		GameManager.LevelFailed();
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	void Reset(){
		if(startReviveTimer!=null)
			StopCoroutine(startReviveTimer);
		else
			Debug.LogError("CouroutineisNull");

		// Reset stops the coroutine but does not rewind it, and mfvalue is put back to five here.
		mbAnimationIsFinish = false;
		_reviveTimer.fillAmount = 0;
		mfvalue = 5f;
		_reviveScreen.SetActive(false);
	}
	/// <summary>
	/// Starts the revive timer.
	/// </summary>
	/// <returns>The revive timer.</returns>
	IEnumerator StartReviveTimer() {
		mfTime = 5f;
		mfvalue = mfTime;
		while(!mbAnimationIsFinish)
		{
			// Counts down from five seconds; at 2.5 seconds left the ring fill is 0.5.
			mfvalue -= Time.deltaTime;
			_reviveTimer.fillAmount = mfvalue/mfTime;

			if(mfvalue <= 0)
			{
				mbAnimationIsFinish = true;
				Reset();
				GameManager.LevelFailed();
			}
			yield return null;
		}   
	}

	#region Pause Mechanism
	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	void OnApplicationPause(bool pause) {
		// Time away from the app is taken off the countdown, unless the away time came from
		// showing the ad.
		if(_reviveScreen.activeSelf){
			if(isShowRewardVideoCalled == true)
				return;
			if(pause) {
				pauseTime = Time.realtimeSinceStartup;
			} else{
				pauseTime = Time.realtimeSinceStartup - pauseTime;
				mfvalue -= pauseTime;
				pauseTime = 0;
			}
		}
	}
	#endregion
}
}
