namespace Com.HP.App.HPTools.LogTools
{
	public enum LogSeverity : int
	{
		/// <summary>
		/// Lower values are more severe.
		/// </summary>
		Error   = 0,
		Warning = 1,
		Info    = 2,
	};

	public enum LogVerb: int
	{
		Low    = 10,
		Medium = 15,
		High   = 20
	};

	public enum LogCat: int
	{
		Unknown        = 0,
		/// <summary>
		/// Categories after this one number on upward from 50: LEDMMapperObjects is 51 and
		/// DMBaseObjects is 54.
		/// </summary>
		LEDMXMLObjects = 50,
		LEDMMapperObjects,
		HPTools,
		HPToolkit,
		DMBaseObjects,
	};

	public enum LogMessageType: int
	{
		FunctionEnterOrExit = 0,
		FunctionBody
	}
	
	public interface ILogger
	{
		void LogError (string message, LogMessageType msgType);
		void LogWarning (string message, LogMessageType msgType);
		void LogInfo (string message, LogMessageType msgType);
		void LogThreadID (string message, int ThreadID, LogMessageType msgType);

		bool SetPrivateData { set; }
		bool OverrideSetPrivateData { set; }
	}
}
