/*
 * Keeps the running score, writes new bests into the player data and shows each point gain as a
 * pooled text label that floats up and fades out. Setting Score runs CheckForHighScore, which
 * raises the stored best on a tie or a beat and updates the GUI only for values that changed.
 * Labels come from an ObjectPool filled in Start and go back through GetNextObjectFromPool when
 * their fade tween ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Singleton;
using JFramework;

namespace com.norlefen
{
public class ScoreManager : GenericSingleton<ScoreManager>
{
	private GameManager gameManager;
	private int _score;
	[SerializeField]
	private int _bestScore;
	[SerializeField]
	private int _currentScore;
	[SerializeField]
	private int bestScoreBuffer;
	[SerializeField]
	private RectTransform _scoreObject;
	[SerializeField]
	private RectTransform _scoreObjectRoot;
	[SerializeField]
	private List<ScoreAnimator> scoreObjectList;
	private ObjectPool<ScoreAnimator> pooler;

	private GameManager GameManager{
		get{
			if(gameManager == null){
				gameManager = GameManager.Instance;
			}
			return gameManager;
		}
	}
	public int Score{
		get{
			return _score;
		}
		set{
			_score = value;
			CheckForHighScore();
		}
	}

	/// <summary>
	/// The buffer matches the stored best here, so OnBestScoreChange only updates the best-score
	/// text and does not report a new high score.
	/// </summary>
	protected override void Awake(){
		bestScoreBuffer = GameManager.playerData.BestScore;
		_currentScore = _score;
		OnBestScoreChange();
	}

	// Use this for initialization
	void Start ()
	{
		if (pooler == null)
		{
			pooler = new ObjectPool<ScoreAnimator>(_scoreObject.gameObject, _scoreObjectRoot.transform, _scoreObjectRoot.transform);
		}

		// Takes six labels, records every pooled object in scoreObjectList, then releases them all
		// so none start in use.
		for(int i=0;i<6;i++){
			pooler.GetObject();
		}
		foreach(var item in pooler.GetAllObjects()){
			scoreObjectList.Add(item);
		}
		pooler.ReleaseAllObjects();
	}

	/// <summary>
	/// Raises the score change event.
	/// </summary>
	private void OnScoreChange(){
		GUIHandler.Instance.UpdateScore(Score);
	}

	private void OnBestScoreChange(){
		if(bestScoreBuffer != GameManager.playerData.BestScore){
			bestScoreBuffer = GameManager.playerData.BestScore;
			GUIHandler.Instance.OnHighScoreReached();
		}
		GUIHandler.Instance.UpdateBestScore(GameManager.playerData.BestScore);
	}

	/// <summary>
	/// Checks if high score.
	/// </summary>
	private void CheckForHighScore(){
		if(Score >= GameManager.playerData.BestScore){
			GameManager.playerData.BestScore = Score;
		}
		// _bestScore and _currentScore hold the last values passed on, so the GUI is called only
		// when one of them differs.
		if(_bestScore != GameManager.playerData.BestScore){
			_bestScore = GameManager.playerData.BestScore;
			OnBestScoreChange();
		}
		if(Score!=_currentScore){
			_currentScore = Score;
			OnScoreChange();
		}
	}
	/// <summary>
	/// Animates the score.
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="isSuperLanding">If set to <c>true</c> is super landing.</param>
	public void AnimateScore(int score,bool isSuperLanding){
		// A zero gain shows no label and leaves Score unchanged.
		if(score==0)
			return;
		Score+=score;
		ScoreAnimator go = pooler.GetObject();
		RectTransform rect = go.GetComponent<RectTransform>();
		if(isSuperLanding){
			rect.GetComponent<Text>().text = "Awesome\n+"+score.ToString();
		}else{
			rect.GetComponent<Text>().text = "+"+score.ToString();
		}
		// Moves the label 300 units above its current y over one second while its text fades out;
		// the fade's end returns it to the pool.
		LeanTween.move(rect,new Vector3(0,rect.anchoredPosition3D.y+300f,0),1);
		LeanTween.alphaText(rect.GetComponent<RectTransform>(),0,1).setOnComplete(()=>{
			GetNextObjectFromPool(go);
		});
	}

	/// <summary>
	/// Gets the next object from pool.
	/// </summary>
	/// <param name="gObj">The object.</param>
	public void GetNextObjectFromPool(ScoreAnimator gObj){
		pooler.ReleaseObject(gObj);
		// Restores opaque white, empty text and the position from ScoreAnimator.Start, so a reused
		// label starts fresh.
		gObj.GetComponent<Text>().color = new Color(1,1,1,1);
		gObj.GetComponent<Text>().text = string.Empty;
		gObj.GetComponent<RectTransform>().anchoredPosition3D = gObj.initialPosition;
	}
}
}
