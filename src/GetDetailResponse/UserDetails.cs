/*
 * Serializable classes mirroring a user-details reply: a wrapper with a code, a message body and
 * info text. The body holds the player's name, ids, coins, lives, level progress, and lists of
 * power-ups, upgrade items and egg-hatch states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GetDetailResponse
{
    [Serializable]
    public class UpdatedLevel
    {
        public int user_level_id;
        public int level_id;
        public int gained_stars;
        public int gained_max_score;
        public int is_revive_used;

    }

    [Serializable]
    public class UserPowerUp
    {
        public int user_power_up_id;
        public string ci_name;
        public int available_count;

    }

    [Serializable]
    public class UserUpgradeItem
    {
        public int user_item_id;
        public string ui_name;
        public int upgrade_level;

    }

    [Serializable]
    public class HatchEggStatu
    {
        public int hatch_egg_status_id;
        public string title;
        public int hatch_egg_status;
        /// <summary>
        /// The start time stays a string; nothing in these classes parses it into a time value.
        /// </summary>
        public string egg_hatch_started_time_stamp;

    }

    [Serializable]
    public class ResponseMsg
    {
        public string name;
        public string facebook_id;
        public string device_token;
        public int coin;
        public int life_count;
        public int last_played_level_id;
        public int final_unlocked_level;
        /// <summary>
        /// Each list entry maps one object of the matching array in the reply body.
        /// </summary>
        public List<UpdatedLevel> updated_level;
        public List<UserPowerUp> user_power_up;
        public List<UserUpgradeItem> user_upgrade_item;
        public List<HatchEggStatu> hatch_egg_status;

    }

    [Serializable]
    public class UserDetailsResponse
    {
        public int responseCode;
        public ResponseMsg responseMsg;
        public string responseInfo;

    }

}


/// <summary>
/// Declared outside the namespace and has no members.
/// </summary>
public class UserGetDetailsCallback
{

}
