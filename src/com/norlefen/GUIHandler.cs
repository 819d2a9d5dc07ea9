/*
 * Drives the game's screens: it switches between the main, level-failed and level-completed
 * layouts, writes score, best score, level numbers and progress text, and animates the progress
 * bar with a coroutine. Settings and share pop-ups open and close by playing each of their
 * ABasicTween items, and are deactivated 0.3 seconds after a close. A hidden overlay, toggled by
 * two taps within half a second, shows frame time and lets the level be changed or restarted.
 * Player data comes through lazily fetched singletons, and character changes arrive through
 * GameManager's event while enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace com.norlefen
{
public class GUIHandler : Singleton.GenericSingleton<GUIHandler>
{

	[SerializeField]
	GameObject _levelProgressPanel;           // Level Progress Panel, shows level progress bar, score and best scores.
	[SerializeField]
	GameObject _mainUIPanel;                 // Main Gui Handling, Shows Resume and reset button on Pause etc..
	[SerializeField]
	GameObject _levelFailedPanel;            // Show Score and level failed to player, in case player's dog die while completing Level.
	[SerializeField]
	GameObject _levelCompletedPanel;         // Level Completed Panel, contains level complete non interactive explosion animation, and drop items while level completing.
	[SerializeField]
	GameObject _scorePanel;					// All score panels
	[SerializeField]
	GameObject _dailyRewardsPanel;			// Daily Rewards Panel
	[SerializeField]
	GameObject _reviveScreen;
	[SerializeField]
	Image _progressBar;                      // Main Progress Bar.
	[SerializeField]
	Text _score;                             // Text Reference of current score of the game.
	[SerializeField]
	Text _bestScore;                         // Text Reference of best score of the game.
	[SerializeField]
	Text _scoreLevelFailed;                  // Text Reference of current score of the game in Level failed screen.
	[SerializeField]
	Text _bestScoreLevelFailed;              // Text Reference of best score of the game in Level failed screen.
	[SerializeField]
	Text _scoreLevelCompleted;               // Text Reference of current score of the game in Level Completed screen.
	[SerializeField]
	Text _bestScoreLevelCompleted;           // Text Reference of best score of the game in Level Completed screen.
	[SerializeField]
	Text _currentLevel;             // Current Level Number Text Referece
	[SerializeField]
	Text _nextLevel;                // Next Level Number Text Referece
	[SerializeField]
	Text _levelCompleteText;              // Level Complete Text
	[SerializeField]
	Text _levelProgressPercentage;
	[SerializeField]
	Text _levelProgressPercentageFailedScreen;
	[SerializeField]
	GameObject _highScoreReached;			// Indicate Player reached the Best Score
    [SerializeField]
    GameObject _tapToStartText;
	[SerializeField]
	GameObject _settingsPopup;
	[SerializeField]
	GameObject _characterSelectionPopup;
	[SerializeField]
	GameObject _tutorialPopUp;
    [SerializeField]
    GameObject _creditsPopUp;
	[SerializeField]
	GameObject _shareScorePopUp;
	[SerializeField]
	GameObject _shareScorePopUpLevelCompleted;
	[SerializeField]
	GameObject tickMark;
    [SerializeField]
    GameObject[] characterSelectImages;
	[SerializeField]
	GameObject[] _animateObjects;
	[SerializeField]
	ABasicTween[] _sharePopUpItems;
	[SerializeField]
	ABasicTween[] _settingsPopUpItems;
	[SerializeField]
	ABasicTween[] _characterSelectionPopUpItems;
	[SerializeField]
	ABasicTween[] _shareScorePopUpLevelCompletedItems;
	[SerializeField]
	AnimationCurve _zoomCurve;
	/// <summary>
	/// Only the percentage texts read this, inside SetProgressBarValue, while the bar follows that
	/// method's argument, so set this first. Example: 0.425 gives Ceil(42.5) = 43 and the text "43%
	/// Completed".
	/// </summary>
	public float levelProgress;                             // level progress in float, should be in range 0-1, 0.5f = 50% Complete Level.
	float mfStartValue;                             // start value of level progress, used in animating 
	float mfEndValue;                               // end value of level progress, used in animating
	float mfTime;                                   // animation duration
	/// <summary>
	/// Interpolation factor of the running bar animation, climbing from 0 to 1 over mfTime seconds.
	/// </summary>
	float mfvalue;                                  // value of animation
	float mfCountDelay;                             // delay in count display, not in use
	/// <summary>
	/// Shared by SetProgressBarValue, which clears it, and ChangeProgressBarValue, whose loop ends
	/// once it is true.
	/// </summary>
	bool mbAnimationIsFinish = false;               // animation state
	IEnumerator progressBarAnimation;               // the running progress bar animation, stopped by the next one
	LevelManager levelManager;
	GameManager gameManager;
	int levelNumber;
    public GUIStyle _buttonStyle;
    public GUIStyle _textStyle;
    /// <summary>
    /// Fetched from the singleton on first use and cached; Unity's null check on a destroyed object
    /// makes it fetch again.
    /// </summary>
    LevelManager LevelManager
    {
        get
        {
            if (levelManager == null)
            {
                levelManager = Singleton.GenericSingleton<LevelManager>.Instance;
            }
            return levelManager;
        }
    }
    /// <summary>
    /// Same lazy lookup as LevelManager; scores and levels are read from player data through it.
    /// </summary>
    GameManager GameManager
    {
        get
        {
            if (gameManager == null)
            {
                gameManager = Singleton.GenericSingleton<GameManager>.Instance;
            }
            return gameManager;
        }
    }
    void Update()
	{
		// Escape, which Unity reports for the Android back key, asks to quit only while the main
		// panel is showing.
		if (Input.GetKeyDown(KeyCode.Escape) && _mainUIPanel.activeSelf)
		{
			ApplicationQuit();
		}
		// Exponential moving average of unscaled frame time, moving 10% toward each new frame:
		// from 0.016, a 0.026 s frame gives 0.016 + 0.010 * 0.1 = 0.017. Unscaled time keeps the
		// reading independent of Time.timeScale.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
		// Taps are counted for half a second from the first; TapCheck then toggles on exactly two.
		if (Input.GetMouseButtonDown(0) && tapCount++ == 0)
		{
			// tapCount++ == 0 tests the value before the increment, so only the first tap of a
			// window schedules TapCheck; later taps only add to the count.
			Invoke("TapCheck", 0.5f);
		}
	}
	float deltaTime = 0.0f;
	bool show = false;
	int tapCount = 0;
	/// <summary>
	/// Toggles the overlay only when exactly two taps landed in the window, so three taps do
	/// nothing. It then zeroes the count so the next tap opens a new window.
	/// </summary>
	void TapCheck()
	{
		if (tapCount == 2)
		{
			ToggleWindow();
		}
		tapCount = 0;
	}
	void ToggleWindow()
	{
		show = !show;
	}
	/// <summary>
	/// Unity can call OnGUI several times a frame, once per GUI event, so everything below is
	/// rebuilt and rechecked on each call. Nothing is drawn unless the overlay was toggled on.
	/// </summary>
	void OnGUI()
	{

		if (!show)
			return;
		int w = Screen.width, h = Screen.height;
		GUIStyle style = new GUIStyle();

		// Label strip and font size are both 2% of screen height in integer math: 1920 px gives
		// 3840 / 100 = 38.
		Rect rect = new Rect(0, 0, w, h * 2 / 100);

		style.alignment = TextAnchor.UpperRight;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
		// Calculation for FPS and frame load of device
		float msec = deltaTime * 1000.0f;
		// With deltaTime at 0.017 this shows "17.0 ms (59 fps)", since the {1:0.} format rounds 1
		// / 0.017 = 58.8.
		float fps = 1.0f / deltaTime;

		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

		GUI.Label(rect, text, style);


        _buttonStyle = new GUIStyle(GUI.skin.button);
        _buttonStyle.fontSize = 50;
        // The level is reloaded from player data on every call, so each + or - press steps one
        // from the saved level. The result is clamped to 1..30 and written back only when it
        // changed. At level 30, + gives 31, which is clamped back to 30, and nothing is written.
        levelNumber = GameManager.playerData.CurrentPlayerLevel;
        if (GUI.Button(new Rect(10, 10, 80, 80), "-", _buttonStyle))
        {
            levelNumber -= 1;
            // Zeroes the tap count so the mouse press on this button is not counted toward a
            // double tap.
            tapCount = 0;
        }

        if (GUI.Button(new Rect(180, 10, 80, 80), "+", _buttonStyle))
        {
            levelNumber += 1;
            tapCount = 0;
        }
        levelNumber = Mathf.Clamp(levelNumber, 1, 30);
        if (GameManager.playerData.CurrentPlayerLevel != levelNumber)
        {
            GameManager.playerData.CurrentPlayerLevel = levelNumber;
        }
        GUI.Label(new Rect(85, 5, 100, 100), "" + levelNumber, _textStyle);

        // Restart Current Level
        if (GUI.Button(new Rect(30, 100, 180, 80), "Restart", _buttonStyle))
        {
            Singleton.GenericSingleton<GameManager>.Instance.RestartLevel();
        }
    }

    /// <summary>
    /// The subscription is paired with OnDisable so the character-change event never calls into a
    /// disabled handler.
    /// </summary>
    private void OnEnable()
    {
        GameManager._OnCharacterChange += OnCharacterSelect;
    }
    private void OnDisable()
    {
        GameManager._OnCharacterChange -= OnCharacterSelect;
    }
    /// <summary>
    /// Start resets the screens, shows a zero score and loads the saved level. It then starts the
    /// endless shake and pulse animations and, from 5 seconds on, checks the audio listener once
    /// per second.
    /// </summary>
    void Start()
    {
        Initialize();
        UpdateScore(0);		// update current as zero, because we are starting game again from zero! 
        levelNumber = GameManager.playerData.CurrentPlayerLevel;
		for (int i = 0; i < _animateObjects.Length; i++)
		{
			AnimateShakeEffect(_animateObjects[i]);
		}
		LeanTween.scale(_tapToStartText, Vector3.one * 1.1f, 0.7f).setLoopPingPong().setEase(LeanTweenType.easeOutElastic);
		InvokeRepeating("CheckAudioListener", 5, 1);
	}
	/// <summary>
	/// Each shake schedules the next from its completion callback. Every object therefore shakes
	/// again after a fresh random 3-5 s delay, with a new 6-10 degree angle, until its tweens are
	/// cancelled.
	/// </summary>
	void AnimateShakeEffect(GameObject objectToShake)
	{
		float zAngle = UnityEngine.Random.Range(6.0f, 10.0f);
		float delay = UnityEngine.Random.Range(3.0f, 5.0f);
		LeanTween.rotateZ(objectToShake, zAngle, 0.2f).setDelay(delay).setEase(LeanTweenType.easeShake).setOnComplete(() => { AnimateShakeEffect(objectToShake); });
	}
    /// <summary>
    /// Returns to the main layout. Active result panels are closed through their
    /// UITweenAnimateController when one is present; a panel without that component stays active.
    /// </summary>
    public void Initialize()
    {
        _mainUIPanel.SetActive(true);
        _scorePanel.SetActive(true);
        _score.gameObject.SetActive(true);
        _bestScore.gameObject.SetActive(true);
        _levelProgressPanel.SetActive(true);
        if (_levelFailedPanel.activeSelf)
        {
            var levelFailedTweener = _levelFailedPanel.GetComponent<UITweenAnimateController>();
            if (levelFailedTweener != null)
                levelFailedTweener.DisablePopUp();
        }
        if (_levelCompletedPanel.activeSelf)
        {
            var levelCompeleteTweener = _levelCompletedPanel.GetComponent<UITweenAnimateController>();
            if (levelCompeleteTweener != null)
                levelCompeleteTweener.DisablePopUp();
        }
		_shareScorePopUpLevelCompleted.SetActive(false);
        _reviveScreen.SetActive(false);
        //Till the level is completed all the elements will be reset.
        SetProgressBarValue(0.0f);
        UpdateBestScore(GameManager.playerData.BestScore);
        UpdateLevelNumbers();
    }
    /// <summary>
    /// The daily rewards panel counts only while its CanvasGroup alpha is exactly 1. It therefore
    /// needs a CanvasGroup and does not count while partly faded.
    /// </summary>
    public bool isAnyCanvasEnabled()
    {
        bool isEnabled = false;
        if (_mainUIPanel.activeSelf || _levelFailedPanel.activeSelf ||
           _levelCompletedPanel.activeSelf || _dailyRewardsPanel.GetComponent<CanvasGroup>().alpha == 1.0f || _reviveScreen.activeSelf)
        {
            isEnabled = true;
        }
        return isEnabled;
    }
    public bool isLevelCompletedPanelActive()
    {
        return _levelCompletedPanel.activeSelf;
    }
    /// <summary>
    /// The bar drops to 0, but SetProgressBarValue writes the percentage texts from levelProgress,
    /// so the failed screen shows the last progress reached.
    /// </summary>
    public void LevelFailed()
    {
        SetProgressBarValue(0.0f);
        _mainUIPanel.SetActive(false);
        _scorePanel.SetActive(true);
        _bestScore.gameObject.SetActive(true);
        _levelProgressPanel.SetActive(false);
        _levelFailedPanel.SetActive(true);
        _levelCompletedPanel.SetActive(false);
		_shareScorePopUpLevelCompleted.SetActive(false);
		_reviveScreen.SetActive(false);
    }
    public void LevelCompleted()
    {
        // Level 30 is treated as the last level: finishing it shows the all-levels message with
        // best-fit text, while any other level gets the numbered title.
        if (GameManager.playerData.CurrentPlayerLevel == 30)
        {
            _levelCompleteText.resizeTextForBestFit = true;
            _levelCompleteText.text = "Congrats!\n You completed all the levels.\n Replay the levels and try beating your high score!";

        }
        else
        {
            _levelCompleteText.text = "Level " + Mathf.Clamp(GameManager.playerData.CurrentPlayerLevel, 1, 30) + " Complete";
        }
        _mainUIPanel.SetActive(false);
        _scorePanel.SetActive(true);
        _bestScore.gameObject.SetActive(true);
        _levelProgressPanel.SetActive(false);
        _levelFailedPanel.SetActive(false);
        _levelCompletedPanel.SetActive(true);
        _reviveScreen.SetActive(false);
        UpdateLevelNumbers();
    }
    /// <summary>
    /// Each call stops the animation still running, if any, and starts a new coroutine, so one
    /// drives the bar at a time.
    /// </summary>
    public void SetProgressBarValue(float progress)
    {
        // Cleared before the new coroutine starts. A previous run leaves it true, which would end
        // the new loop on its first check and leave the bar unmoved.
        mbAnimationIsFinish = false;        // flag used to control animation
        if (progressBarAnimation != null) StopCoroutine(progressBarAnimation);
        progressBarAnimation = ChangeProgressBarValue(progress);
        StartCoroutine(progressBarAnimation);       // Start corotunie which control animating level progress bar.
        _levelProgressPercentage.text = Mathf.Ceil(levelProgress * 100).ToString() + "% Completed";
        _levelProgressPercentageFailedScreen.text = Mathf.Ceil(levelProgress * 100).ToString() + "% Completed";
    }
    /// <summary>
    /// Each frame mfvalue steps toward 1 by deltaTime / 0.5, and the bar moves that fraction of its
    /// remaining gap to the target. It lands exactly on the target when mfvalue reaches 1, about
    /// half a second later; at 60 fps the first step is about 0.033. Scaled time is used, so the
    /// bar does not advance while Time.timeScale is 0.
    /// </summary>
    IEnumerator ChangeProgressBarValue(float value)
    {
        mfTime = 0.5f;      // half a second for animation.
        mfvalue = 0;        // current value will be initially zero
        while (!mbAnimationIsFinish)
        {
            mfvalue = Mathf.MoveTowards(mfvalue, 1, Time.deltaTime / mfTime);       // Time.deltaTime basically gives Frame Update Time 
            if (_progressBar != null)
            {
                _progressBar.fillAmount = Mathf.Lerp(_progressBar.fillAmount, value, mfvalue);      // Lerping progress
            }
            else
            {
                // Without a bar to fill, the loop ends after this frame.
                mbAnimationIsFinish = true;
            }
            // Exact comparison works because MoveTowards returns the target itself once it is
            // within one step.
            if (mfvalue == 1)
            {
                mbAnimationIsFinish = true;     // if value reached to end, end animation, this flag used to control animation state.
            }
            yield return null;          // wait for next fram update
        }
    }
    /// <summary>
    /// Called from GameManager, to update score in respective text, it need to be called when ever player score.
    /// </summary>
    /// <param name="score">
    /// Score
    /// </param>
    public void UpdateScore(int score)
    {
        // The same score goes to the main, failed and completed texts; only the two result screens
        // add the "Score: " prefix.
        _score.text = score.ToString();
        _scoreLevelFailed.text = "Score: " + score.ToString();
        _scoreLevelCompleted.text = "Score: " + score.ToString();
    }
    /// <summary>
    /// Called form GameManager, to update best score in respective text, this need to be called when ever player reach best score, just after it earn best score,
    /// at end of game
    /// </summary>
    /// <param name="bestscore">
    /// Best score.
    /// </param>
    public void UpdateBestScore(int bestscore)
    {
        // Only the main text carries the "Best: " prefix; the result screens show the bare number.
        _bestScore.text = "Best: " + bestscore.ToString();
        _bestScoreLevelFailed.text = bestscore.ToString();
        _bestScoreLevelCompleted.text = bestscore.ToString();
    }
    public void OnHighScoreReached()
    {
        // Runs only while CompletedOneGamePlay is 1 and HighScoreReached is 0. Setting the latter
        // to 1 makes every later call do nothing.
        if (GameManager.playerData.CompletedOneGamePlay == 1 && GameManager.playerData.HighScoreReached == 0)
        {
            GameManager.playerData.HighScoreReached = 1;
			SA.Analytics.Google.Manager.Client.SendEventHit("Scoring", "AchievedHighScore", "HighestScore", GameManager.playerData.BestScore);
            _highScoreReached.SetActive(true);
            if (_highScoreReached.GetComponentInChildren<ParticleSystem>() != null)
            {
                _highScoreReached.GetComponentInChildren<ParticleSystem>().Play();
            }
            // Saved before the ping-pong tween, which can be cancelled mid-loop at any scale.
            Vector3 originalScale = _highScoreReached.transform.localScale;
            // Scales toward one along _zoomCurve, looping back and forth until
            // DisableHighScoreAnimation cancels it 5 seconds later.
            LeanTween.scale(_highScoreReached, Vector3.one, 1.0f).setLoopPingPong().setEase(_zoomCurve);
            StartCoroutine(DisableHighScoreAnimation(originalScale));
        }
    }
    /// <summary>
    /// The scale is restored after cancelling the tween.
    /// </summary>
    IEnumerator DisableHighScoreAnimation(Vector3 scale)
    {
        yield return new WaitForSeconds(5.0f);
        // Cancels every LeanTween tween on the object, not only the zoom.
        LeanTween.cancel(_highScoreReached);
        if (_highScoreReached.GetComponentInChildren<ParticleSystem>() != null)
        {
            _highScoreReached.GetComponentInChildren<ParticleSystem>().Stop();
        }
        _highScoreReached.transform.localScale = scale;
        _highScoreReached.SetActive(false);
    }
    /// <summary>
    /// Updates the level numbers.
    /// </summary>
    public void UpdateLevelNumbers()
    {
        _currentLevel.text = "" + GameManager.playerData.CurrentPlayerLevel;
        // Level 30 has no next level, so the next label is blanked and the tick mark shown;
        // otherwise level 7 shows 8 as next.
        if (GameManager.playerData.CurrentPlayerLevel == 30)
        {
            _nextLevel.text = "";
            tickMark.SetActive(true);
        }
        else
        {
            _nextLevel.text = "" + (GameManager.playerData.CurrentPlayerLevel + 1);
            tickMark.SetActive(false);
        }
    }
    public void ShowLevelCompletedPercentage(bool enable)
    {
    }

    #region TutorialPopUp
    /// <summary>
    /// Checks the tutorial pop up , only on 1st time.
    /// </summary>
    public void CheckTutorialPopUp()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the tutorial shows on first run. The
        // flag is saved before showing, so this path never shows it again.
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            PlayerPrefs.SetInt("Tutorial", 1);
            // Stops any tween still running on the pop-up before activating it.
            LeanTween.cancel(_tutorialPopUp);
            _tutorialPopUp.SetActive(true);
            // After 1 second, ForceOpenTutorial makes sure the pop-up ended up active at full
            // scale.
            Invoke("ForceOpenTutorial", 1);
        }
    }
    /// <summary>
    /// Skipped while an AsyncLoader exists. It looks for the main camera's listener, then any
    /// listener in the scene, then adds one to the main camera, and sets global volume to 1 on each
    /// pass. The repeating call stops only when it enables a disabled listener, so with an already
    /// enabled one it keeps running every second.
    /// </summary>
    void CheckAudioListener()
    {
		if (FindObjectOfType<AsyncLoader>() == null)
		{
			AudioListener audioListener = Camera.main.GetComponent<AudioListener>();
			if (audioListener == null)
			{
				audioListener = FindObjectOfType<AudioListener>();
			}
			if (audioListener == null)
			{
				audioListener = Camera.main.gameObject.AddComponent<AudioListener>();
			}

			if (audioListener != null)
			{
				AudioListener.volume = 1;
				if (audioListener.enabled == false)
				{
					audioListener.enabled = true;
					CancelInvoke("CheckAudioListener");
				}
			}
		}
    }
    void ForceOpenTutorial()
    {
        if (!_tutorialPopUp.activeSelf)
        {
            _tutorialPopUp.SetActive(true);
        }
        // Takes the first ScaleTween on the pop-up or its children and snaps its transform to full
        // scale if a tween left it at another size.
        ScaleTween scaleTween = _tutorialPopUp.GetComponentInChildren<ScaleTween>();
        if (scaleTween != null && scaleTween.transform.localScale != Vector3.one)
        {
            scaleTween.transform.localScale = Vector3.one;
        }
    }
    #endregion

    #region SharePopup
    public void DisableSharePopUps()
    {
        _shareScorePopUp.SetActive(false);
        _shareScorePopUpLevelCompleted.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Raises the character select event.
    /// </summary>
    /// <param name="charType">Char type.</param>
    void OnCharacterSelect(CharacterType charType)
    {
        // Maps the character to its image index (Dog 0, Cat 1, Bird 2) and logs the choice as an
        // analytics event.
        int selectedCharacterIndex = 0;
        switch (charType)
        {
            case CharacterType.Dog:
            // Any value not listed shares the Dog branch and so shows image 0.
            default:
                {
                    SA.Analytics.Google.Manager.Client.SendEventHit("Settings", "ButtonClick", "CharacterSelected_Dog");
                    selectedCharacterIndex = 0;
                    break;
                }

            case CharacterType.Cat:
                {
                    SA.Analytics.Google.Manager.Client.SendEventHit("Settings", "ButtonClick", "CharacterSelected_Cat");
                    selectedCharacterIndex = 1;
                    break;
                }

            case CharacterType.Bird:
                {
                    SA.Analytics.Google.Manager.Client.SendEventHit("Settings", "ButtonClick", "CharacterSelected_Bird");
                    selectedCharacterIndex = 2;
                    break;
                }
        }
        // Activates only the image at the selected index and hides the rest; if the array is
        // shorter than the index, all are hidden.
        for (int i = 0; i < characterSelectImages.Length; i++)
        {
            if (selectedCharacterIndex == i)
            {
                characterSelectImages[i].SetActive(true);
            }
            else
            {
                characterSelectImages[i].SetActive(false);
            }
        }
    }

    #region MainPanel
    /// <summary>
    /// Opening settings first closes the share pop-up, so the two are not left open together; a
    /// second click closes settings.
    /// </summary>
    public void OnSettingsClick()
    {
        
        if (_shareScorePopUp.activeSelf)
        {
            ClosePopUp(_shareScorePopUp,_sharePopUpItems);
        }
        if (_settingsPopup.activeSelf)
		{
            ClosePopUp(_settingsPopup,_settingsPopUpItems);
        }
        else
		{
            // Activated before its items tween in; a later close deactivates it from AnimatePopUp.
            _settingsPopup.SetActive(true);
            OpenPopUp(_settingsPopup,_settingsPopUpItems);
        }
		SA.Analytics.Google.Manager.Client.SendEventHit("MainMenu", "ButtonClick", "Settings");
	}
    public void OnCharacterSelectionClick()
    {
        CloseAllPopUps();
        _characterSelectionPopup.SetActive(true);
        // Highlights the image for the character the game play controller currently holds.
        OnCharacterSelect(Singleton.GenericSingleton<GamePlayController>.Instance._characterType);
		SA.Analytics.Google.Manager.Client.SendEventHit("MainMenu", "ButtonClick", "CharacterSelection");
	}
    /// <summary>
    /// Mirror of OnSettingsClick with the roles of the two pop-ups swapped.
    /// </summary>
    public void OnShareHighScoreClick()
    {
        if (_settingsPopup.activeSelf)
		{
			ClosePopUp(_settingsPopup,_settingsPopUpItems);
		}
        if (_shareScorePopUp.activeSelf)
		{
            ClosePopUp(_shareScorePopUp,_sharePopUpItems);
        }
        else
		{
            _shareScorePopUp.SetActive(true);
            OpenPopUp(_shareScorePopUp,_sharePopUpItems);
        }
		SA.Analytics.Google.Manager.Client.SendEventHit("MainMenu", "ButtonClick", "ShareHighScore");
    }
	public void OnShareHighScoreClickInLevelCompleted()
	{
		if (_shareScorePopUpLevelCompleted.activeSelf)
		{
			ClosePopUp(_shareScorePopUpLevelCompleted, _shareScorePopUpLevelCompletedItems);
		}
		else
		{
			_shareScorePopUpLevelCompleted.SetActive(true);
			OpenPopUp(_shareScorePopUpLevelCompleted, _shareScorePopUpLevelCompletedItems);
		}
		SA.Analytics.Google.Manager.Client.SendEventHit("GameOver", "ButtonClick", "ShareHighScore");
	}
	public void OnAchievementsClick()
	{
		CloseAllPopUps();
		AchievementsHandler.instance.ShowAchievementsUI();
		SA.Analytics.Google.Manager.Client.SendEventHit("MainMenu", "ButtonClick", "Achievements");
	}
	public void OnTutorialClick()
	{
		SA.Analytics.Google.Manager.Client.SendEventHit("Settings", "ButtonClick", "Tutorial");
    }
	public void OnCreditsClick()
    {
		SA.Analytics.Google.Manager.Client.SendEventHit("Settings", "ButtonClick", "Info/Credits");
    }
	/// <summary>
	/// Public entry that looks up the item array for a pop-up. Only the settings and share pop-ups
	/// are recognised; any other object is ignored.
	/// </summary>
	public void OpenPopUp(GameObject popUp)
	{
		if (popUp == null)
		{
			Debug.LogWarning("NullObject");
			return;
		}
		if (popUp == _settingsPopup)
		{
			OpenPopUp(_settingsPopup, _settingsPopUpItems);
		}
		else if (popUp == _shareScorePopUp)
		{
			OpenPopUp(_shareScorePopUp, _sharePopUpItems);
		}
	}
	/// <summary>
	/// Plays Open on every item in the array; the pop-up object itself is only checked for null.
	/// </summary>
	void OpenPopUp(GameObject popUp, ABasicTween[] basicTweens)
	{
		if (popUp == null)
		{
			Debug.LogWarning("NullObject");
			return;
		}
		for (int i = 0; i < basicTweens.Length; i++)
		{
			AnimatePopUp(i, true, basicTweens, popUp);
		}
	}

	public void ClosePopUp(GameObject gobjToDisable)
	{
		if (gobjToDisable == null)
		{
			Debug.LogWarning("NullObject");
			return;
		}
		if (gobjToDisable == _settingsPopup)
		{
			ClosePopUp(_settingsPopup, _settingsPopUpItems);
		}
		else if (gobjToDisable == _shareScorePopUp)
		{
			ClosePopUp(_shareScorePopUp, _sharePopUpItems);
		}
	}
	/// <summary>
	/// Closes every item, and each item also schedules the pop-up's deactivation.
	/// </summary>
	void ClosePopUp(GameObject gobjToDisable, ABasicTween[] basicTweens)
	{
		if (gobjToDisable == null)
		{
			Debug.LogWarning("NullObject");
			return;
		}
		for (int i = 0; i < basicTweens.Length; i++)
		{
			AnimatePopUp(i, false, basicTweens, gobjToDisable);
		}
	}

	/// <summary>
	/// Cancels any running tween on the item first so an open and a close never run together. It
	/// then calls Open or Close on the item's MoveTween, RotateTween and ScaleTween, each if
	/// present, so one item can move, rotate and scale at once.
	/// </summary>
	void AnimatePopUp(int childIndex, bool isOpen, ABasicTween[] basicTweens, GameObject objToDisable)
	{
		if (LeanTween.isTweening(basicTweens[childIndex].gameObject))
		{
			LeanTween.cancel(basicTweens[childIndex].gameObject);
		}
		if (isOpen)
		{
			if (basicTweens[childIndex].GetComponent<MoveTween>() != null)
			{
				basicTweens[childIndex].GetComponent<MoveTween>().Open();
			}
			if (basicTweens[childIndex].GetComponent<RotateTween>() != null)
			{
				basicTweens[childIndex].GetComponent<RotateTween>().Open();
			}
			if (basicTweens[childIndex].GetComponent<ScaleTween>() != null)
			{
				basicTweens[childIndex].GetComponent<ScaleTween>().Open();
			}
		}
		else
		{
			if (basicTweens[childIndex].GetComponent<MoveTween>() != null)
			{
				basicTweens[childIndex].GetComponent<MoveTween>().Close();
			}
			if (basicTweens[childIndex].GetComponent<RotateTween>() != null)
			{
				basicTweens[childIndex].GetComponent<RotateTween>().Close();
			}
			if (basicTweens[childIndex].GetComponent<ScaleTween>() != null)
			{
				basicTweens[childIndex].GetComponent<ScaleTween>().Close();
			}
			if (objToDisable != null)
			{
				// Deactivates the pop-up 0.3 seconds after a close starts. Each item schedules its
				// own call, and a repeated SetActive(false) changes nothing.
				LeanTween.delayedCall(0.3f, (go) =>
				{
					DisablePopUp(objToDisable);
				});
			}
		}
	}
	void DisablePopUp(GameObject gobj)
	{
		gobj.SetActive(false);
	}
	/// <summary>
	/// Only the share and settings pop-ups are closed; the character selection pop-up is left as it
	/// is.
	/// </summary>
	void CloseAllPopUps()
	{
		if (_shareScorePopUp.activeSelf)
		{
			ClosePopUp(_shareScorePopUp, _sharePopUpItems);
		}
		if (_settingsPopup.activeSelf)
		{
			ClosePopUp(_settingsPopup, _settingsPopUpItems);
		}
	}
    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
    #endregion

    #region QuitPopUpMethods
    public AndroidDialog quitPopUp;
    /// <summary>
    /// Opens a native yes/no dialog; OnDailogComplete quits on YES and does nothing on NO.
    /// </summary>
    void ApplicationQuit()
    {
        Debug.Log("ApplicationQuit_Called");
        quitPopUp = AndroidDialog.Create(string.Empty, "Do you really want to quit?",
                                      "Yes",
                                      "No");
        // Each Escape press builds a new dialog with its own handler.
        quitPopUp.ActionComplete += OnDailogComplete;
    }
    private void OnDailogComplete(AndroidDialogResult result)
    {
        Debug.Log("OnDailogComplete_" + result);
        switch (result)
        {

            case AndroidDialogResult.YES:
                Application.Quit();
                break;
            case AndroidDialogResult.NO:
                break;
        }

    }
    #endregion
}
}
