/*
 * Drives the game's flow between levels as a singleton. It reacts to level completion, failure,
 * revive and character changes by updating persisted player data in PlayerPrefsHandler, unlocking
 * achievements, showing interstitial ads at set intervals, refreshing the GUI and restarting play
 * through GamePlayController. Analytics events and timings go to Manager.Client, after Awake
 * starts tracking. Play time is added to playerData.GamePlaySession when the app pauses, then
 * reported and cleared on the next Start, while time per level is reported on each completion or
 * failure. Other classes reach it through GenericSingleton<GameManager>.Instance, as FBController
 * does for toasts and popups.
 */
using UnityEngine;
using Singleton;
using SA.Analytics.Google;

namespace com.norlefen
{
    public class GameManager : GenericSingleton<GameManager>
    {
        /// <summary>
        /// Raised by ChangeCharacter with the new type before the restart; being static, it lets
        /// subscribers listen without a GameManager reference.
        /// </summary>
        public delegate void OnCharacterChange(CharacterType type);
        public static event OnCharacterChange _OnCharacterChange;

        private GamePlayController gamePlayController;//CachedComponent
        /// <summary>
        /// Resolves the GamePlayController singleton on first use and caches it, so later calls
        /// skip the lookup.
        /// </summary>
        private GamePlayController GamePlayController
        {
            get
            {
                if (gamePlayController == null)
                {
                    gamePlayController = GenericSingleton<GamePlayController>.Instance;
                }
                return gamePlayController;
            }
        }
        
        /// <summary>
        /// Holds the level that follows the last completion; NextLevel and OnApplicationPause
        /// compare it with 30 and 31 to wrap back to level 1. Example: completing level 30 sets it
        /// to 31.
        /// </summary>
        private int playerLevelBuffer = 1;

        /// <summary>
        /// Revives used in the current attempt. RestartGame zeroes it, and CheckForRevive allows
        /// only one per attempt.
        /// </summary>
        private int _reviveUseCount = 0;

        //PlayerData
        public PlayerPrefsHandler playerData;

        //Loading Object
        public GameObject loadingObject;

        /// <summary>
        /// Marks taken from Time.realtimeSinceStartup; this pair frames a stretch of play from
        /// SetGamePlayStartTime or a resume up to a pause.
        /// </summary>
        public float startTimeGamePlay;
        public float endTimeGamePlay;

        public float startTimeOfALevel;
        public float endTimeOfALevel;


        protected override void Awake()
        {
            // The singleton base is set up first. Tracking starts here so that the launch event
            // and timing hits sent in Start have a running client. All audio is muted through
            // AudioListener.volume.
            base.Awake();
            AudioListener.volume = 0;

            Manager.StartTracking();
            // Falls back to the PlayerPrefsHandler singleton when no reference was assigned in the
            // inspector.
            if (playerData == null)
            {
                playerData = GenericSingleton<PlayerPrefsHandler>.Instance;
            }

        }

        // Use this for initialization
        void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Application.targetFrameRate = 60;

            GamePlayController.Init();
            GamePlayController.LoadGame();

            Manager.Client.SendEventHit("GameInfo", "GameLaunch", "GameStarted", 1, false);

            // Play time added by OnApplicationPause in an earlier run is reported once and then
            // cleared, so the same seconds are not sent twice.
            if (playerData.GamePlaySession != 0)
            {
                //Report Gameplay Time
                Manager.Client.SendUserTimingHit("GamePlay", "GamePlaySession", playerData.GamePlaySession, "TotalGamePlaySession");
                playerData.GamePlaySession = 0;
            }
        }

        public void LevelComplete()
        {
            // Sent before the level number is incremented, so the timing label names the level
            // just completed.
            SendGamePlaySessionInEachLevel();

            //Unlocking Achievements 
            if (playerData.CurrentPlayerLevel == 5)
            {
                AchievementsHandler.instance.UnlockAchievement(eAchievements.Complete_5_Levels);
            }
            else if (playerData.CurrentPlayerLevel == 10)
            {
                AchievementsHandler.instance.UnlockAchievement(eAchievements.Complete_10_Levels);
            }
            else if (playerData.CurrentPlayerLevel == 20)
            {
                AchievementsHandler.instance.UnlockAchievement(eAchievements.Complete_20_Levels);
            }
            else if (playerData.CurrentPlayerLevel == 30)
            {
                AchievementsHandler.instance.UnlockAchievement(eAchievements.Complete_30_Levels);
            }

            // An interstitial ad follows every even-numbered completed level, for example after 2
            // and 4 but not after 3.
            if(playerData.CurrentPlayerLevel%2 == 0)
            {
                GenericSingleton<AdsManager>.Instance.ShowInterstitialAd();
            }

            GenericSingleton<GUIHandler>.Instance.LevelCompleted();

            // The buffer and the persisted level both become the next level. For level 30 that is
            // 31, which NextLevel wraps to 1.
            playerLevelBuffer = playerData.CurrentPlayerLevel + 1;

            playerData.CurrentPlayerLevel += 1;

            CheckCharacterUsage();

            // Marks that at least one round has ended; LevelFailed sets the same flag.
            if (playerData.CompletedOneGamePlay == 0)
            {
                playerData.CompletedOneGamePlay = 1;
            }
        }

        public void LevelFailed()
        {
            playerData.DieCount += 1;
            // Every fifth death in total shows an interstitial: DieCount 5, 10, 15 and so on.
            if(playerData.DieCount%5 == 0)
            {
                GenericSingleton<AdsManager>.Instance.ShowInterstitialAd();
            }

            SendGamePlaySessionInEachLevel();

            Manager.Client.SendEventHit("GamePlay", "ObstacleHit", "LevelNo_" + playerData.CurrentPlayerLevel, 1, false);

            GenericSingleton<GUIHandler>.Instance.LevelFailed();

            CheckCharacterUsage();

            if (playerData.CompletedOneGamePlay == 0)
            {
                playerData.CompletedOneGamePlay = 1;
            }

            playerData.HighScoreReached = 0;
        }

        public void NextLevel()
        {
            // Wraps to level 1 only when the completed level was past 30; otherwise the level
            // already incremented by LevelComplete is loaded.
            if(playerLevelBuffer > 30)
            {
                playerData.CurrentPlayerLevel = 1;
            }

            RestartGame();
        }

        public void RestartLevel()
        {
            Manager.Client.SendEventHit("GameOver", "ButtonClick", "Restart_Level_" + playerData.CurrentPlayerLevel, 1, false);

            //Reset the current score
            GenericSingleton<ScoreManager>.Instance.Score = 0;

            GenericSingleton<GUIHandler>.Instance.UpdateScore(0);
            RestartGame();
        }

        void RestartGame()
        {
            // Each new attempt gets a fresh revive. The game is reset before the GUI is
            // re-initialized and the level is loaded again.
            _reviveUseCount = 0;

            GamePlayController.ResetGame();

            GenericSingleton<GUIHandler>.Instance.Initialize();
            GamePlayController.LoadGame();
        }

        public void ShowNativePopUp(string title, string message, string ok)
        {
            AndroidMessage.Create(title, message, ok);
        }

        public void ShowToastMessage(string message, int duration)
        {
            AndroidToast.ShowToastNotification(message, duration);
        }

        public void ChangeCharacter(string characterType)
        {
            // Dog shares the default case, so any unrecognized name selects Dog.
            switch (characterType)
            {           
                case "Dog":
                default:
                    if(GamePlayController._characterType != CharacterType.Dog)
                        GamePlayController._characterType = CharacterType.Dog;
                    break;
                case "Cat":
                    if (GamePlayController._characterType != CharacterType.Cat)
                        GamePlayController._characterType = CharacterType.Cat;
                    break;
                case "Bird":
                    if (GamePlayController._characterType != CharacterType.Bird)
                        GamePlayController._characterType = CharacterType.Bird;
                    break;
            }
            // The loading object covers the switch: subscribers learn the new type, the game
            // restarts with it, and DisableLoadingObj hides the cover one second later. Invoke
            // finds that method by its string name.
            loadingObject.SetActive(true);
            if (_OnCharacterChange != null)
            {
                _OnCharacterChange(GamePlayController._characterType);
            }
            
            RestartGame();

            //Disabling Loading Object
            Invoke("DisableLoadingObj", 1.0f);
        }

        #region Revive
        public void CheckForRevive()
        {
            // A second death in the same attempt skips the revive offer and ends the level as
            // failed.
            if (_reviveUseCount > 0)
            {
                LevelFailed();
                return;
            }

            GenericSingleton<ReviveHandler>.Instance.OpenRevive();
        }

        public void Revive()
        {
            GenericSingleton<GamePlayController>.Instance.Revive();
            _reviveUseCount++;
            playerData.ReviveUsedCount += 1;
            // The lifetime count must equal exactly 30, so the achievement is requested only at
            // the moment the 30th revive happens.
            if (playerData.ReviveUsedCount == 30)
            {
                AchievementsHandler.instance.UnlockAchievement(eAchievements.Revive_A_Total_Of_30_Times);
            }
            GenericSingleton<GUIHandler>.Instance.ShowLevelCompletedPercentage(false);
        }
        #endregion //Revive

        #region Gameplay Session Reporting
        void SendGamePlaySessionInEachLevel()
        {
            endTimeOfALevel = Time.realtimeSinceStartup;

            // Whole seconds spent on the level, floored: a start of 10.2 and an end of 45.9 give
            // 35. If startTimeOfALevel is still 0, the time since startup is reported.
            int currentGamePlaySession = Mathf.FloorToInt(endTimeOfALevel - startTimeOfALevel);

            Manager.Client.SendUserTimingHit("GamePlay", "GamePlaySession", currentGamePlaySession, "SessionIn_LevelNo_" + playerData.CurrentPlayerLevel);

            playerData.GamePlaySessionInLevel = 0;
        }
        #endregion

        //Disabling Loading Object
        void DisableLoadingObj()
        {
            loadingObject.SetActive(false);
        }

        void CheckCharacterUsage()
        {
            // CharacterUsed is one string with the names appended and is checked by substring.
            // Each name is added at most once, and an event naming the current character is sent
            // every round.
            switch (GamePlayController._characterType)
            {
                case CharacterType.Dog:
                default:
                    if(!playerData.CharacterUsed.Contains("Dog"))
                    {
                        playerData.CharacterUsed += "Dog";
                    }
                    Manager.Client.SendEventHit("GamePlay", "GamePlaySession", "Dog", 1, false);
                    break;
                case CharacterType.Cat:
                    if (!playerData.CharacterUsed.Contains("Cat"))
                    {
                        playerData.CharacterUsed += "Cat";
                    }
                    Manager.Client.SendEventHit("GamePlay", "GamePlaySession", "Cat", 1, false);
                    break;
                case CharacterType.Bird:
                    if (!playerData.CharacterUsed.Contains("Bird"))
                    {
                        playerData.CharacterUsed += "Bird";
                    }
                    Manager.Client.SendEventHit("GamePlay", "GamePlaySession", "Bird", 1, false);
                    break;
            }

            // The achievement is requested on every round once all three names are present, not
            // only the first time.
            if (playerData.CharacterUsed.Contains("Dog") && playerData.CharacterUsed.Contains("Cat") && playerData.CharacterUsed.Contains("Bird"))
            {
                AchievementsHandler.instance.UnlockAchievement(eAchievements.Play_As_Each_Animal_AtLeast_Once);
            }
        }

        public void SetGamePlayStartTime()
        {
            startTimeGamePlay = Time.realtimeSinceStartup;
        }

        void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                // Completing level 30 leaves CurrentPlayerLevel at 31. If the app pauses on the
                // level-complete panel before NextLevel runs, the level is wrapped to 1 here, so
                // the pause does not leave 31 saved.
                if (GenericSingleton<GUIHandler>.Instance.isLevelCompletedPanelActive() && playerLevelBuffer == 31)
                {
                    playerData.CurrentPlayerLevel = 1;
                }

                endTimeGamePlay = Time.realtimeSinceStartup;

                // Adds the floored seconds since the last start mark to the persisted total, then
                // clears both marks; Start reports and zeroes this total on the next launch.
                int currentGamePlaySession = Mathf.FloorToInt(endTimeGamePlay - startTimeGamePlay);
                playerData.GamePlaySession += currentGamePlaySession;

                startTimeGamePlay = 0;
                endTimeGamePlay = 0;
            }
            else
            {
                // On resume the timer restarts only when some time has already been added;
                // otherwise it stays at 0 until SetGamePlayStartTime is called.
                if(playerData.GamePlaySession != 0)
                {
                    startTimeGamePlay = Time.realtimeSinceStartup;
                }
            }
        }
    }

    /// <summary>
    /// Pairs a name with a scene object; being serializable, lists of it can be edited in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class CharacterObject
    {
        public string objectName;
        public GameObject characterObject;
    }
}
