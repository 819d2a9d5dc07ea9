// A clipboard that UniClipboard writes to and reads from.
interface IBoard
{
	void SetText (string str);
	string GetText ();
}
