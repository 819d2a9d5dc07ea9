/*
 * Static clipboard access that sends text reads and writes to one IBoard. AndroidBoard reaches a
 * Java clipboard class through JNI, while EditorBoard uses Unity's systemCopyBuffer.
 */
using UnityEngine;

public class UniClipboard {

    private static IBoard _board = null;

    private static IBoard board
    {
        get
        {
                // The board is built on first use and kept in the static field, so every later
                // call shares the same AndroidBoard and its Java class handle.
                if (_board == null)
                {
                    _board = new AndroidBoard();
                }
                return _board;
        }
    }

    public static void SetText(string str) {

        Debug.Log("SetText");
        board.SetText(str);
    }

    public static string GetText() {
        return board.GetText();
    }


}

internal class EditorBoard : IBoard
{
	public void SetText (string str)
	{
		GUIUtility.systemCopyBuffer = str;		
	}

	public string GetText ()
	{
		return GUIUtility.systemCopyBuffer;		
	}
}

internal class AndroidBoard : IBoard
{
	AndroidJavaClass cb = new AndroidJavaClass ("jp.ne.donuts.uniclipboard.Clipboard");

	public void SetText (string str)
	{
        Debug.Log("Set Text At AndroidBoard: " + str);
        cb.CallStatic ("setText", str);		
	}

	public string GetText ()
	{
		return cb.CallStatic<string> ("getText");
	}
}
