/*
 * Serializable reply to a register request: a response code and info around a body with the user's
 * id, name and access token.
 */
using System;
using UnityEngine;

namespace RegisterResponse
{
    [Serializable]
    public class ResponseMsg
    {
        public int user_id;
        public string name;
        public string access_token;
    }

    [Serializable]
    public class RegisterCallback
    {
        public int responseCode;
        public ResponseMsg responseMsg;
        public string responseInfo;
    }



}
