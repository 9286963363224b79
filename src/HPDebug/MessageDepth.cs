namespace Com.HP.App.HPTools.HPDebug
{
	/// <summary>
	/// Debug levels passed to DebugOutput; a message is written when its level is at or below the
	/// manifest's DebugLevel.
	/// </summary>
	public class MessageDepth
	{
		public const int MIN = 1;
	}
}
