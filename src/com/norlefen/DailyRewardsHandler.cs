/*
 * Runs the daily reward. Start compares the stored last-reward date with today. If the reward is
 * unclaimed, it pauses the game, zeroes revives, reads the streak from the stored "DayN" text, and
 * arranges the gift slots, treating slot 4 as the last. OnClaimButton saves the next day and
 * today's date and grants revives, then ShowReward waits in real time and closes the panel, which
 * restores the time scale. A stored date later than today makes Start return without opening or
 * closing the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;
using UnityEngine.UI;
using SA.Analytics.Google;

namespace com.norlefen
{
    /// <summary>
    /// Calculate and track the daily rewards and its animation 
    /// </summary>
    public class DailyRewardsHandler : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _dayObjectsPanel;
        [SerializeField]
        private RectTransform[] _dayObjects;
        [SerializeField]
        private RectTransform[] _GiftBoxes;
        [SerializeField]
        private RectTransform[] _rewardTextObjects;
        [SerializeField]
        private Image[] _rewardCollectedSprites;
        /// <summary>
        /// Only the x of each entry is used, negated, to scroll the day panel so the current slot
        /// is centred.
        /// </summary>
        [SerializeField]
        private Vector3[] _rewardObjectsPositions;
        [SerializeField]
        private bool isRewardClaimedForToday;
        [SerializeField]
        private CanvasGroup _canvasGroup;
        [SerializeField]
        private AnimationCurve _hearBeatCurve;
        [SerializeField]
        private GameObject _dailyRewardsTitle;
        
        /// <summary>
        /// Refreshed in Start and on claim; m_GetDateDifference measures against it.
        /// </summary>
        private DateTime _currentDateTime { get; set; }
        /// <summary>
        /// Streak days already claimed, read from the saved "DayN" value; 0 after a reset.
        /// </summary>
        private int _currentDay;
        private int _nextDay;
        /// <summary>
        /// Revives granted on claim, the next day number clamped to 1..5.
        /// </summary>
        private int _revivesToAdd;
        private GameManager gameManager;
        private GameManager GameManager
        {
            get
            {
                if(gameManager == null)
                {
                    gameManager = GameManager.Instance;
                }
                return gameManager;
            }
        }

        private void Awake()
        {
            // GetInt gives 0 when the key is absent, so the install date is written once per
            // application identifier.
            if (PlayerPrefs.GetInt("FirstLaunch" + Application.identifier) == 0)
            {
                PlayerPrefs.SetInt("FirstLaunch" + Application.identifier, 1);
                _currentDateTime = DateTime.Now;
                GameManager.playerData.InstalledDate = _currentDateTime.Date.ToString();
            }
        }
        /// <summary>
        /// Start to show the daily reward rules if reward is unclaimed
        /// </summary>
        private void Start()
        {
            GameManager.loadingObject.SetActive(false);
            _currentDateTime = DateTime.Now;
            DateTime lastDate = m_StringToDateTime(GameManager.playerData.LastRewardedDate);   //Taking last rewarded Date

            // Only the calendar date is compared, so any claim earlier today counts.
            if (lastDate.Date == _currentDateTime.Date) //Checking if the day is same or not
            {
                isRewardClaimedForToday = true;
            }
            else if (lastDate.Date > _currentDateTime.Date) //it means player changed the day from settings
            {
                // Returns before the title tween and before opening or closing the panel.
                return;
            }
            LeanTween.scale(_dailyRewardsTitle, Vector3.one * 0.8f, 0.7f).setLoopPingPong().setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true);//Fancy tween effect
            if (isRewardClaimedForToday)
            {
                DisableDailyRewardsPanel();
            }
            else
            {
                CheckDailyRewardsStatus();
            }
        }
        /// <summary>
        /// To track and unclaimed reward based on last claimed Day, if its new set as default 0
        /// </summary>
        private void CheckDailyRewardsStatus()
        {
            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;
            // Time scale 0 pauses gameplay, so the claim sequence later waits in real time.
            Time.timeScale = 0;
            GameManager.playerData.ReviveCount = 0;// We are resetting Revive count for new day - Check REVIVE_COUNT property

            DateTime lastDate = m_StringToDateTime(GameManager.playerData.LastRewardedDate);
            lastDate.AddDays(1);
            // More than one whole day since the last claim breaks the streak. Example: claimed
            // Monday, now Wednesday gives 2, so the streak restarts at Day0; a Tuesday claim gives
            // 1 and the streak continues.
            if (m_GetDateDifference(lastDate) > 1)  //Here the missed day
            {
                GameManager.playerData.LastRewardClaimedDay = "Day0";
            }
            // Reads the number after "Day", e.g. 3 from "Day3" and 10 from "Day10".
            _currentDay = Convert.ToInt32(GameManager.playerData.LastRewardClaimedDay.Substring(3));
            // Example: Day2 gives 3 revives; Day7 gives 8, clamped to 5.
            _revivesToAdd = _currentDay + 1;
            _revivesToAdd = Mathf.Clamp(_revivesToAdd, 0, 5);
            _nextDay = _currentDay + 1;

            for (int i = 0; i < _rewardCollectedSprites.Length; i++)
            {
                // From a 5-day streak on, slot 4 is shown as today's gift and the method returns
                // at once, so the pop-up call below is not run.
                if (_currentDay >= 5 && i == 4)
                {
                    _rewardCollectedSprites[i].gameObject.SetActive(false);
                    _rewardCollectedSprites[i].transform.parent.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                    _dayObjectsPanel.anchoredPosition3D = new Vector3(-_rewardObjectsPositions[i].x, _dayObjectsPanel.anchoredPosition3D.y, _dayObjectsPanel.anchoredPosition3D.z);
                    _GiftBoxes[i].GetComponent<Animator>().enabled = true;
                    _GiftBoxes[i].GetComponent<Animator>().SetTrigger("Jump");
                    return;
                }
                else if (_currentDay == i)
                {
                    _rewardCollectedSprites[i].gameObject.SetActive(false);
                    _rewardCollectedSprites[i].transform.parent.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                    _dayObjectsPanel.anchoredPosition3D = new Vector3(-_rewardObjectsPositions[i].x, _dayObjectsPanel.anchoredPosition3D.y, _dayObjectsPanel.anchoredPosition3D.z);
                    _GiftBoxes[i].GetComponent<Animator>().enabled = true;
                    _GiftBoxes[i].GetComponent<Animator>().SetTrigger("Jump");
                }
                else if (_currentDay > i)
                {
                    _GiftBoxes[i].gameObject.SetActive(false);
                    _rewardTextObjects[i].gameObject.SetActive(true);
                    _rewardCollectedSprites[i].gameObject.SetActive(true);
                }
                else
                {
                    _GiftBoxes[i].gameObject.SetActive(true);
                    _rewardTextObjects[i].gameObject.SetActive(false);
                    _rewardCollectedSprites[i].gameObject.SetActive(false);
                }
            }
            if (GetComponent<UITweenAnimateController>() != null)
            {
                GetComponent<UITweenAnimateController>().EnablePopUp();
            }
        }
        public void OnClaimButton()
        {
            // Streaks past the last slot reuse slot 4, e.g. day 7 gives 4.
            int index = Mathf.Clamp(_currentDay, 0, 4);
            _GiftBoxes[index].GetComponent<Animator>().SetTrigger("Open");

            GameManager.loadingObject.SetActive(false);
            _currentDateTime = DateTime.Now;
            // Sends the claimed day number to Google Analytics as a main-menu button event.
            Manager.Client.SendEventHit("MainMenu", "ButtonClick", "DailyRewardClaimedDay_" + _nextDay, 1, false);
            GameManager.playerData.LastRewardClaimedDay = "Day" + _nextDay;
            // Saved in the invariant culture, matching m_StringToDateTime.
            GameManager.playerData.LastRewardedDate = _currentDateTime.ToString(CultureInfo.InvariantCulture);
            isRewardClaimedForToday = true;
            GameManager.playerData.ReviveCount = _revivesToAdd;
            StartCoroutine(ShowReward(index));
            // Only the claim that reaches exactly day 5 unlocks this.
            if(_nextDay == 5)
            {
                AchievementsHandler.instance.UnlockAchievement(eAchievements.Claim_The_Day_5_Daily_Reward);
            }
        }
        IEnumerator ShowReward(int index)
        {
            // Real-time waits, because the time scale is 0 while the panel is open.
            yield return new WaitForSecondsRealtime(1.5f);
            _GiftBoxes[index].gameObject.SetActive(false);
            _rewardTextObjects[index].gameObject.SetActive(true);
            yield return new WaitForSecondsRealtime(0.5f);
            DisableDailyRewardsPanel();
        }

        private void DisableDailyRewardsPanel()
        {
            // Unpauses the game for both the claimed and the already-claimed path.
            Time.timeScale = 1;
            UITweenAnimateController controller = _dayObjectsPanel.GetComponent<UITweenAnimateController>();
            if (controller != null)
            {
                controller.DisablePopUp();
            }
            GUIHandler.Instance.CheckTutorialPopUp();
            gameObject.SetActive(false);
            _canvasGroup.alpha = 0;
        }

        /// <summary>
        /// Converting String to Datetime
        /// </summary>
        /// <param name="currentTime"> String representation of Date</param>
        private DateTime m_StringToDateTime(string currentTime)
        {
            // Dates are saved and parsed in the invariant culture, so a change of the device's
            // culture between runs reads them the same.
            return DateTime.Parse(currentTime, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Getting the date diffrence between given date and current date
        /// </summary>
        /// <param name="dt">Date to comapre</param>
        private int m_GetDateDifference(DateTime dt)
        {
            // Whole days between calendar dates, ignoring time of day: 23:59 yesterday to 00:01
            // today gives 1.
            return (_currentDateTime.Date - dt.Date).Days;
        }
    }
}
