using UnityEngine;
using System;

/// <summary>
/// Player data holder to hold and make persistent storage
/// </summary>
public class PlayerPrefsHandler : Singleton.GenericSingleton<PlayerPrefsHandler>
{
    //Key and thier and assosiated properties

    /// <summary>
    /// To get and set Sound volume
    /// </summary>
    private const string SOUND_KEY = "Sound";

    /// <summary>
    /// To get and set Music volume
    /// </summary>
    private const string MUSIC_KEY = "Music";

    /// <summary>
    /// To get and set Current Player Level
    /// </summary>
    private const string PLAYER_LEVEL = "PlayerLevel";

    /// <summary>
    ///To get and set the installed date of the app
    /// </summary>
    private const string INSTALLED_DATE = "InstalledDate";

    /// <summary>
    /// To get and set the Last Reward Claimed Day , this property tracks the claimed reward day.
    /// </summary>
    private const string LAST_REWARD_CLAIMED_DAY = "LastRewardClaimedDay";

    /// <summary>
    /// To track and set the last time the Daily reward is claimed.
    /// </summary>
    private const string LAST_REWARDED_DATE = "LastRewardedDate";
   
    /// <summary>
    /// To get and set the Revive count this depends on the Daily rewards - Ex: If you claim Day 1 reward that time player hes 1 revive, Day 2 - 2Revives and so on.
    /// </summary>
    private const string REVIVE_COUNT = "ReviveCount";
    
    /// <summary>
    /// To get and set the best score so far
    /// </summary>
    private const string BEST_SCORE = "BestScore";
   
    private int _sound;
    private int _music;
    private int _currentPlayerLevel;
    private string _installedDate;
    private string _lastClaimedRewardDay;
    private string _lastRewardedDate;
    private int _reviveCount;
    private int _bestScore;

    private int _gamePlaySession;//to track the current session playcount
    private int _gamePlaySessionInLevel;// to track the level wise session count -  After Level changle this will be reset.
    private int _completedOneGamePlay;//to track the achievment - Counts the occurance for wining a game.
    private int _highScoreReached;//to track whether the player crossed the best score in the run


    #region Achievements Manager
    /// <summary>
    ///  Achievement - 2 Times Revived.
    /// <para>To track the Revive count using this property</para>
    /// </summary>
    private const string REVIVE_USED_COUNT = "ReviveUsedCount";
    /// <summary>
    ///  Achievement -20 Deaths.
    ///  <para>To track the Die count using this property</para>
    /// </summary>
    private const string DIE_COUNT = "DieCount";
   
    /// <summary>
    /// Achievement - Buy 3 Characters.
    /// <para> To track the characters using this property and to get the achievement have to store these charactoer names seperatoed by a comma - for exapmle-{Dog,Cat,Bird} - will tell that these character has to be unlocked to get that achievement</para>
    /// </summary>
    /// <remarks>Can also be used to track the cuttent character is being used</remarks>
    private const string CHARACTER_USED = "CharacterUsed";
    #endregion

    private int _reviveUsedCount;
    private int _dieCount;
    private string _characterUsed;
    /// <summary>
    /// Sound Volumme
    /// </summary>
    public int SoundVolume
    {
        get
        {
            // Each getter reads PlayerPrefs again; the backing fields only hold the last value
            // read or written.
            _sound =  Get(SOUND_KEY, defaultValue: 1);
            return _sound;
        }
        set
        {
            _sound = value;
            Save(SOUND_KEY, _sound);
        }
    }
    /// <summary>
    /// Music Volume
    /// </summary>
    public int MusicVolume
    {
        get
        {
            _music = Get(MUSIC_KEY, defaultValue: 1);
            return _music;
        }
        set
        {
            _music = value;
            Save(MUSIC_KEY, _music);
        }
    }
    /// <summary>
    /// Current Player Level in the game - Depends on the levels
    /// </summary>
    public int CurrentPlayerLevel
    {
        get
        {
            return Get(PLAYER_LEVEL, 1);
        }
        set
        {
            _currentPlayerLevel = value;
            // Stored level is always kept between 1 and 30.
            _currentPlayerLevel = Mathf.Clamp(_currentPlayerLevel, 1, 30);
            Save(PLAYER_LEVEL, _currentPlayerLevel);
        }
    }
    /// <summary>
    /// Game first installed date
    /// </summary>
    public string InstalledDate
    {
        get
        {
            // Fixed fallback date used when nothing has been stored yet.
            return Get(INSTALLED_DATE, new DateTime(2018, 1, 1).ToString());
        }
        set
        {
            _installedDate = value;
            Save(INSTALLED_DATE, _installedDate);
        }
    }
    /// <summary>
    /// Changle Claimed Player Level Reward
    /// </summary>
    public string LastRewardClaimedDay
    {
        get
        {
            // Default "Day0" ends in a digit so the daily reward parse works on first run.
            return Get(LAST_REWARD_CLAIMED_DAY, "Day0");
        }
        set
        {
            _lastClaimedRewardDay = value;
            Save(LAST_REWARD_CLAIMED_DAY, _lastClaimedRewardDay);
        }
    }
    /// <summary>
    /// Player Claimed Reward Last Date
    /// </summary>
    public string LastRewardedDate
    {
        get
        {
            return Get(LAST_REWARDED_DATE, new DateTime(2018, 1, 1).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        set
        {
            _lastRewardedDate = value;
            Save(LAST_REWARDED_DATE, _lastRewardedDate);
        }
    }
    /// <summary>
    /// Vevive Count - Every Claimed Reward that much Revives will be Added
    /// </summary>
    public int ReviveCount
    {
        get
        {
            return Get(REVIVE_COUNT, 0);
        }
        set
        {
            _reviveCount = value;
            // Stored value is clamped to 0..5, so the field may hold a different value than is
            // saved.
            Save(REVIVE_COUNT, Mathf.Clamp(_reviveCount, 0, 5));
        }
    }
    /// <summary>
    /// Best Score So far
    /// </summary>
    public int BestScore
    {
        get
        {
            _bestScore = Get(BEST_SCORE, defaultValue: 0);
            return _bestScore;
        }
        set
        {
            _bestScore = value;
            Save(BEST_SCORE, _bestScore);
        }
    }
    /// <summary>
    /// Game Play Session count
    /// </summary>
    public int GamePlaySession
    {
        get
        {
            _gamePlaySession = Get("GamePlaySession", 0);
            return _gamePlaySession;
        }
        set
        {
            _gamePlaySession = value;
            Save("GamePlaySession", _gamePlaySession);
        }
    }
    /// <summary>
    /// Game Play Session in that level
    /// </summary>
    public int GamePlaySessionInLevel
    {
        get
        {
            _gamePlaySessionInLevel = Get("GamePlaySessionInLevel", 0);
            return _gamePlaySessionInLevel;
        }
        set
        {
            _gamePlaySessionInLevel = value;
            Save("GamePlaySessionInLevel", _gamePlaySessionInLevel);
        }
    }
    /// <summary>
    /// The success count for completing a game
    /// </summary>
    public int CompletedOneGamePlay
    {
        get
        {
            // Defaults to 1, not 0, when no value is stored.
            return Get("CompleteAGamePlay", 1);
        }
        set
        {
            _completedOneGamePlay = value;
            Save("CompleteAGamePlay", _completedOneGamePlay);
        }
    }
    /// <summary>
    /// The weather the player crossed the personnel best in previous plays
    /// </summary>
    public int HighScoreReached
    {
        get
        {
            return Get("HighScoreReached", 1);
        }
        set
        {
            _highScoreReached = value;
            Save("HighScoreReached", _highScoreReached);
        }
    }
    #region Achievements Manager
    /// <summary>
    /// The count of revives the player has used.
    /// </summary>
    public int ReviveUsedCount
    {
        get
        {
            _reviveUsedCount = Get(REVIVE_USED_COUNT, defaultValue: 0);
            return _reviveUsedCount;
        }
        set
        {
            _reviveUsedCount = value;
            Save(REVIVE_USED_COUNT, _reviveUsedCount);
        }
    }
    /// <summary>
    /// The count of die which is obatiend by the character in every session.
    /// </summary>
    public int DieCount
    {
        get
        {
            _dieCount = Get(DIE_COUNT, defaultValue: 0);
            return _dieCount;
        }
        set
        {
            _dieCount = value;
            Save(DIE_COUNT, _dieCount);
        }
    }
    /// <summary>
    /// The name of the character that has been choosed currently
    /// </summary>
    public string CharacterUsed
    {
        get
        {
            return Get(CHARACTER_USED, string.Empty);
        }
        set
        {
            _characterUsed = value;
            Save(CHARACTER_USED, _characterUsed);
        }
    }
    #endregion
    /// <summary>
    /// To Save the playerprefs
    /// </summary>
    /// <param name="key">key of type string</param>
    /// <param name="value">value of type string</param>
    private void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
    /// <summary>
    /// To Save the playerprefs
    /// </summary>
    /// <param name="key">key of type string</param>
    /// <param name="value">value of type int</param>
    private void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
    /// <summary>
    /// To Save the playerprefs
    /// </summary>
    /// <param name="key">key of type string</param>
    /// <param name="value">value of type float</param>
    private void Save(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }
    /// <summary>
    /// Generic type for the playerprefs to set for constant get and set
    /// </summary>
    /// <typeparam name="T">The type of the properties to be use - because the value of the key changes occurding to the property type</typeparam>
    /// <param name="key">key to set the value in the playerprefs</param>
    /// <param name="defaultValue">The default value the key should be set</param>
    private T Get<T>(string key, T defaultValue)
    {
        // Returns the default for missing keys and for types other than int, string and float.
        if (PlayerPrefs.HasKey(key))
        {
            if (typeof(T) == typeof(int))
            {
                return (T)(object)PlayerPrefs.GetInt(key);
            }
            else if (typeof(T) == typeof(string))
            {
                return (T)(object)PlayerPrefs.GetString(key);
            }
            else if (typeof(T) == typeof(float))
            {
                return (T)(object)PlayerPrefs.GetFloat(key);
            }
        }
        return defaultValue;
    }
}
