namespace RENNOTIA
{
	/// <summary>
	/// A message from the SDK: its code, text and player details.
	/// </summary>
	public class SGResponse
	{
		public int Code;
		public string Message;
		public SGUPlayerDetails Data;
	}
}
