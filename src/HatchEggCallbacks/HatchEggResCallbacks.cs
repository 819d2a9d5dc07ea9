/*
 * Serializable reply shapes for hatch-egg, upgrade-item, power-up and level update requests. Each
 * uses the same code, message and info wrapper, with a message body holding a single id. Each sits
 * in its own namespace, so every body can be named ResponseMsg.
 */
using System;
using UnityEngine;


namespace HatchEggCallbacks
{
    [Serializable]
    public class ResponseMsg
    {
        public int user_hatch_egg_status_id;

    }

    [Serializable]
    public class HatchEggResponse
    {
        public int responseCode;
        public ResponseMsg responseMsg;
        public string responseInfo;

    }
}

namespace UpgradableItemCallbacks
{


    [Serializable]
    public class ResponseMsg
    {
        public int user_item_id;
    }

    [Serializable]
    public class UpgradableItemResponse
    {
        public int responseCode;
        public ResponseMsg responseMsg;
        public string responseInfo;

    }
}

namespace PowerUpItemUpdateCallbacks
{


    [Serializable]
    public class ResponseMsg
    {
        public int user_power_up_id;

    }

    [Serializable]
    public class PUResponse
    {
        public int responseCode;
        public ResponseMsg responseMsg;
        public string responseInfo;

    }
}

namespace LevelUpdateCallbacks
{
    [Serializable]
    public class ResponseMsg
    {
        public int user_level_id;
    }

    /// <summary>
    /// The class name is spelled LevelUpdateRespose, and code deserializing into it must use that
    /// spelling.
    /// </summary>
    [Serializable]
    public class LevelUpdateRespose
    {
        public int responseCode;
        public ResponseMsg responseMsg;
        public string responseInfo;

    }
}
