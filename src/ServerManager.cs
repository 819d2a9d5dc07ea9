/*
 * Asks a time-zone web service for the current time and hands a ServerResponse to a callback from
 * the caller. GetServerTime fails at once when the device reports no network. Otherwise it starts
 * a WWW request and a coroutine that waits for it, parses the JSON body into RootObject and builds
 * the response. Each path calls the callback once unless the coroutine is stopped. Only the
 * date_time string is copied out of the parsed tree.
 */
using System.Collections;
using UnityEngine;
using Singleton;
using Newtonsoft.Json;
using System;

public class ServerManager : GenericSingleton<ServerManager>
{
    private const string SERVER_URL = "https://timezoneapi.io/api/ip";

    public void GetServerTime(Action<ServerResponse> callbackOnServerResponse)
    {
        // internetReachability only says whether a network route exists, not whether the service
        // answers. An unreachable result fails at once with connectionStatus false and an empty
        // timeStamp.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_InvokeCallback(new ServerResponse(false, string.Empty, null), callbackOnServerResponse);
            Debug.Log("internetReachability_NotReachable");
            return;
        }

        Debug.Log("internetReachability_Reachable");

        WWW request = new WWW(SERVER_URL);
        // The coroutine runs on this component, so deactivating or destroying its GameObject stops
        // it and the callback is never called.
        StartCoroutine(i_WaitForRequest(request, callbackOnServerResponse));
    }

   

    private IEnumerator i_WaitForRequest(WWW www, Action<ServerResponse> callback)
    {
        yield return www;



        // On a request failure the body is logged, and the caller gets the same failure response
        // as on the offline path.
        if (www.error != null)
        {
            // handle error condition
            Debug.Log(www.text);
            m_InvokeCallback(new ServerResponse(false, string.Empty, null), callback);
        }
        else
        {
            //handle success
            RootObject values;
            try
            {
                // Json.NET's reader and serialization exceptions derive from JsonException.
                // Malformed JSON, or a date_time_ymd value that cannot be read as a DateTime,
                // therefore leaves values null and the response a failure.
                values = JsonConvert.DeserializeObject<RootObject>(www.text);
            }
            catch (JsonException)
            {
                values = null;
            }

            // The false passed here counts only when the body gave no parsed data (not the
            // expected JSON). The constructor sets connectionStatus to true whenever it is present.
            m_InvokeCallback(new ServerResponse(false, string.Empty, values), callback);
        }
        // Runs only after the callback has returned.
        www.Dispose();
    }

    /// <summary>
    /// A null callback is allowed, and the response is then dropped.
    /// </summary>
    private void m_InvokeCallback(ServerResponse response, Action<ServerResponse> callback)
    {
        if (callback != null)
        {
            callback(response);
        }
    }
}

[Serializable]
public class ServerResponse
{
    public string timeStamp;
    public bool connectionStatus;
    /// <summary>
    /// Neither constructor sets date.
    /// </summary>
    public string date;

    /// <summary>
    /// Given parsed data, connectionStatus becomes true and timeStamp comes from
    /// data.datetime.date_time. The flag and timestamp arguments are then ignored. timeStamp stays
    /// null when data or its datetime is missing.
    /// </summary>
    public ServerResponse(bool connectionStatus, string timeStamp,RootObject _data)
    {
        if (_data != null)
        {
            this.connectionStatus = true;
            if (_data.data != null && _data.data.datetime != null)
            {
                
                this.timeStamp = _data.data.datetime.date_time;
            }
        }
        else
        {
            this.connectionStatus = connectionStatus;
            this.timeStamp = timeStamp;
        }
    }

    /// <summary>
    /// Leaves every field at its default: null strings and connectionStatus false.
    /// </summary>
    public ServerResponse()
    {
        
    }
}





public class Meta
{
    public string code { get; set; }
    public string execution_time { get; set; }
}

public class Datetime
{
    public string date { get; set; }
    public string date_time { get; set; }
    public string date_time_txt { get; set; }
    public string date_time_wti { get; set; }
    /// <summary>
    /// The only field that is not a string; its value must parse as a date, or the whole body fails
    /// to parse.
    /// </summary>
    public DateTime date_time_ymd { get; set; }
    public string time { get; set; }
    public string month { get; set; }
    public string month_days { get; set; }
    public string day { get; set; }
    public string year { get; set; }
    public string hour_am_pm { get; set; }
    public string minutes { get; set; }
    public string seconds { get; set; }
    public string week { get; set; }
}

public class Data
{
    public Datetime datetime { get; set; }
}

/// <summary>
/// Mirrors the service's JSON: meta and data at the top, with the time fields under data.datetime.
/// Json.NET matches these property names to the JSON keys.
/// </summary>
public class RootObject
{
    public Meta meta { get; set; }
    public Data data { get; set; }
}
