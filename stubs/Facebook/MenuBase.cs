// Stand-in for the Facebook SDK's example menu base (Facebook.Unity.Example): lets the game's code run here; not the real Facebook SDK.
using UnityEngine;

namespace Facebook.Unity.Example
{
    public static class LogView
    {
        public static void AddLog(string log)
        {
            // Only prints to the Unity console; the SDK example's LogView keeps each logged line
            // in a list that it draws on its own screen.
            Debug.Log("[Facebook] log: " + log);
        }
    }

    public abstract class MenuBase : MonoBehaviour
    {
        string lastResponse = string.Empty;

        protected string Status { get; set; } = string.Empty;

        protected abstract void GetGui();

        void OnGUI()
        {
            if (Status.Length > 0) GUILayout.Label(Status);
            GetGui();
            if (lastResponse.Length > 0) GUILayout.Label(lastResponse);
        }

        protected bool Button(string label)
        {
            return GUILayout.Button(label);
        }

        protected void LabelAndTextField(string label, ref string text)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(label);
            text = GUILayout.TextField(text);
            GUILayout.EndHorizontal();
        }

        protected void HandleResult(IResult result)
        {
            if (result == null)
            {
                Status = "Null Response";
                lastResponse = Status;
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                Status = "Error - Check log for details";
                lastResponse = "Error Response:\n" + result.Error;
            }
            else if (result.Cancelled)
            {
                Status = "Cancelled - Check log for details";
                lastResponse = "Cancelled Response:\n" + result.RawResult;
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                Status = "Success - Check log for details";
                lastResponse = "Success Response:\n" + result.RawResult;
            }
            else
            {
                Status = "Empty Response";
                lastResponse = Status;
            }
            Debug.Log("[Facebook] " + GetType().Name + ": " + lastResponse.Replace("\n", " "));
            LogView.AddLog(result == null ? "null" : result.ToString());
        }
    }
}
