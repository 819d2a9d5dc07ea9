/*
 * A menu button logs an unlocked-achievement app event with a description parameter. It also sets
 * the menu status and writes a log line that names the analytics page for this app's ID.
 */
namespace Facebook.Unity.Example
{
    using System.Collections.Generic;
    using UnityEngine;

    internal class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Log FB App Event"))
            {
                this.Status = "Logged FB.AppEvent";
                FB.LogAppEvent(AppEventName.UnlockedAchievement, null, new Dictionary<string, object>()
                    { { AppEventParameterName.Description, "Clicked 'Log AppEvent' button" } });
                LogView.AddLog("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
            }
        }
    }
}
