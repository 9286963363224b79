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
		/// <summary>
		/// Unknown is 0, the value an unset LogCat field holds.
		/// </summary>
		Unknown        = 0,
		/// <summary>
		/// Categories after this one number on upward from 50: LEDMMapperObjects is 51 and
		/// DMBaseObjects is 54.
		/// </summary>
		LEDMXMLObjects = 50,
		LEDMMapperObjects,
		/// <summary>
		/// Implicit numbering continues from LEDMXMLObjects, so HPTools is 52 and HPToolkit is 53.
		/// Inserting a member shifts every later value.
		/// </summary>
		HPTools,
		HPToolkit,
		DMBaseObjects,
	};

	public enum LogMessageType: int
	{
		/// <summary>
		/// 0 is the value an unset LogMessageType field holds.
		/// </summary>
		FunctionEnterOrExit = 0,
		FunctionBody
	}
	
    /// <summary>
    /// Interface for logging an item at one of several levels
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Inidicate to the log if data is private and should be ignored
        /// </summary>
        bool SetPrivateData { set; }
        
        /// <summary>
        /// various logging objects will override m_privateData. necessary
        /// for basic message display for all logging objects..
        /// </summary>
        bool OverrideSetPrivateData { set; }

        /// <summary>
        /// Moved up from HPLogger to allow access from higher level
        /// </summary>
        bool InitiateLogging { set; }

        /// <summary>
        /// Log an Error level message
        /// </summary>
        /// <param name="message">Message to log at Error severity</param>
        void LogError( string message, LogMessageType msgType );

        /// <summary>
        /// Log a Warning level message
        /// </summary>
        /// <param name="message">Message to log at Warning severity</param>
        void LogWarning( string message, LogMessageType msgType );

        /// <summary>
        /// Log an Info level message
        /// </summary>
        /// <param name="message">Message to log at Info severity</param>
        void LogInfo( string message, LogMessageType msgType );

        /// <summary>
        /// Log using thread ID
        /// </summary>
        void LogThreadID(string message, int ThreadID, LogMessageType msgType);

    }
}
